/*
 * Checks how OpResult builds its message from a resource id. An id with format arguments yields a
 * localized text that contains them, and a warning status still counts as success. An unknown id
 * fails with an empty message, and too few arguments throw.
 */
using System;
using Obrefen.MivaLix.PluginApp.Common;
using Xunit;

namespace MivaLix.Tests
{
	public class OpResultTests
	{
		[Fact]
		public void ResourceIdGivesLocalizedMessageWithArguments()
		{
			OpResult result = new OpResult(null, ErrorCodes.ERROR_MIVALIX_GET_TEMPLATE_WITH_REF, "PubA", "Ref-7");
			Assert.False(result.Succeeded());
			Assert.Contains("PubA", result.LocalizedErrorMessage);
			Assert.Contains("Ref-7", result.LocalizedErrorMessage);

			OpResult warning = new OpResult(OpStatus.CompletedWithWarnings, null, ErrorCodes.WARN_MFD_TEMPLATE_POOL_DELETE, "T1");
			Assert.True(warning.Succeeded());
			Assert.NotEqual("", warning.LocalizedErrorMessage);
		}

		[Fact]
		public void MissingResourceIdFailsWithEmptyMessageAndTooFewArgumentsThrow()
		{
			OpResult missing = new OpResult(null, "NO_SUCH_RESOURCE_ID");
			Assert.Equal(OpStatus.Failed, missing.OpStatus);
			Assert.Equal("", missing.LocalizedErrorMessage);

			// This id's message takes two arguments, as the first test supplies, so formatting
			// with one throws instead of leaving a placeholder.
			Assert.Throws<FormatException>(() => new OpResult(null, ErrorCodes.ERROR_MIVALIX_GET_TEMPLATE_WITH_REF, "only one"));
		}
	}
}
