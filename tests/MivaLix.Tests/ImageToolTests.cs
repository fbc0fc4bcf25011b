/*
 * Tests two image tools, run as separate mono processes, on a 3-page, 600 by 800 one-bit TIFF the
 * test writes itself, checking their exit codes and the files they leave. Each test gets a fresh
 * temporary root holding the TIFF, which Dispose removes. PreviewGenerator takes the file as a
 * URI, an inbox, a job name and a page range, and fills a job folder with one JPEG per page, the
 * source and a status XML. SnippetGenerator takes the URI, a page, a width, a strip height and a
 * folder, and writes that page as strips. WriteBilevelTiff is internal and is also used by the
 * device page tests to make a scan.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// Runs PreviewGenerator.exe and SnippetGenerator.exe, copied beside this assembly
	/// by the test project's references, under mono on a multi-page TIFF written here.
	/// </summary>
	public class ImageToolTests : IDisposable
	{
		private readonly string root;
		private readonly string tiff;

		public ImageToolTests()
		{
			// xUnit makes a new instance per test, so each test works in a folder of its own.
			root = Path.Combine(Path.GetTempPath(), "mivalix-img-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
			tiff = Path.Combine(root, "scan.tif");
			WriteBilevelTiff(tiff, 3, 600, 800);
		}

		public void Dispose()
		{
			// Cleanup failures are swallowed so they can't fail a test that passed.
			try { Directory.Delete(root, true); } catch { }
		}

		[Fact]
		public void PreviewGeneratorWritesAThumbnailPerPageAndTheStatusIntoTheJobFolder()
		{
			string inbox = Path.Combine(root, "inbox");
			// A page range of 1 to 99 on a 3-page file still succeeds and gives 3 thumbnails, so a
			// last page past the end is accepted.
			Assert.Equal(0, Run("PreviewGenerator.exe", new Uri(tiff).AbsoluteUri, inbox, "job1", "1", "99"));

			string job = Path.Combine(inbox, "job1");
			// the _TMP folder was renamed, and nothing was written beside the job folder
			Assert.Equal(new string[] { job }, Directory.GetFileSystemEntries(inbox));
			// Sorted ordinally so the comparison doesn't depend on the order in which the file
			// system lists entries.
			string[] names = Array.ConvertAll(Directory.GetFiles(job), Path.GetFileName);
			Array.Sort(names, StringComparer.Ordinal);
			// Thumbnails are named after the source with a three-digit page index from 000, and
			// the source scan.tif also ends up in the job folder.
			Assert.Equal(new string[] { "PreviewStatus.xml", "scan-000.jpeg", "scan-001.jpeg", "scan-002.jpeg", "scan.tif" }, names);
			using (Image thumb = Image.FromFile(Path.Combine(job, "scan-001.jpeg")))
			{
				// 105 by 140 keeps the page's 3:4 ratio, since 600/800 = 105/140.
				Assert.Equal(new Size(105, 140), thumb.Size);
			}
			XmlDocument status = new XmlDocument();
			status.Load(Path.Combine(job, "PreviewStatus.xml"));
			Assert.Equal("3", status.SelectSingleNode("PreviewGenerator/NumberOfPages").InnerText);
			Assert.Equal("0", status.SelectSingleNode("PreviewGenerator/Status").InnerText);
		}

		[Fact]
		public void PreviewGeneratorReportsAMissingFileAndABadPageRange()
		{
			string inbox = Path.Combine(root, "inbox");
			// FILE_NOT_FOUND, written into the status file of the job folder as well
			Assert.Equal(3, Run("PreviewGenerator.exe", new Uri(Path.Combine(root, "none.tif")).AbsoluteUri, inbox, "job2", "1", "2"));
			XmlDocument status = new XmlDocument();
			status.Load(Path.Combine(inbox, "job2", "PreviewStatus.xml"));
			Assert.Equal("-1", status.SelectSingleNode("PreviewGenerator/Status").InnerText);
			Assert.Equal("FILE_NOT_FOUND", status.SelectSingleNode("PreviewGenerator/ErrorDetails/Error/ErrorCode").InnerText);
			// INVALID_PAGE_RANGE: last page before the first
			Assert.Equal(11, Run("PreviewGenerator.exe", new Uri(tiff).AbsoluteUri, inbox, "job3", "3", "2"));
		}

		[Fact]
		public void SnippetGeneratorCutsThePageIntoStripsOfTheScaledWidth()
		{
			string folder = Path.Combine(root, "job1", "Page2Snippets");
			// Page 2, scaled to 300 wide and cut into strips 150 rows high.
			Assert.Equal(0, Run("SnippetGenerator.exe", new Uri(tiff).AbsoluteUri, "2", "300", "150", folder));

			// 600x800 scaled to 300x400 gives strips of 150, 150 and 100 rows
			string[] names = Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName);
			Array.Sort(names, StringComparer.Ordinal);
			// Strips are named source-page-index, with the index in two digits from 01.
			Assert.Equal(new string[] { "scan-2-01.jpg", "scan-2-02.jpg", "scan-2-03.jpg" }, names);
			using (Image last = Image.FromFile(Path.Combine(folder, "scan-2-03.jpg")))
			{
				Assert.Equal(new Size(300, 100), last.Size);
			}
		}

		[Fact]
		public void SnippetGeneratorReportsAMissingFileAndAPageOutOfRange()
		{
			string folder = Path.Combine(root, "snippets");
			Assert.Equal(2, Run("SnippetGenerator.exe", new Uri(Path.Combine(root, "none.tif")).AbsoluteUri, "1", "300", "150", folder));
			Assert.Equal(6, Run("SnippetGenerator.exe", new Uri(tiff).AbsoluteUri, "4", "300", "150", folder));
			// INVALID_ARGUMENT_PASSED: no slice height
			Assert.Equal(5, Run("SnippetGenerator.exe", new Uri(tiff).AbsoluteUri, "1", "300", "0", folder));
			// None of the failing runs left a strip behind.
			Assert.Empty(Directory.GetFiles(folder));
			// SAVE_FILE_FAILED: a folder stands where the first strip goes
			Directory.CreateDirectory(Path.Combine(folder, "scan-1-01.jpg"));
			Assert.Equal(4, Run("SnippetGenerator.exe", new Uri(tiff).AbsoluteUri, "1", "300", "150", folder));
		}

		/// <summary>
		/// Runs a tool under mono and gives its exit code.
		/// </summary>
		private static int Run(string exe, params string[] args)
		{
			// Tools are looked up beside the test assembly, and each argument is wrapped in double
			// quotes so a path with spaces stays one argument.
			string cmd = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"";
			foreach (string arg in args)
				cmd += " \"" + arg + "\"";
			ProcessStartInfo psi = new ProcessStartInfo("mono", cmd);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process proc = Process.Start(psi))
			{
				// Standard error is drained asynchronously and standard output is read to the end,
				// so neither pipe fills up and stalls the tool.
				proc.ErrorDataReceived += delegate { };
				proc.BeginErrorReadLine();
				proc.StandardOutput.ReadToEnd();
				// Waits at most 60 s once output has ended, so a hung tool fails the test rather
				// than blocking it.
				Assert.True(proc.WaitForExit(60000), exe + " did not end");
				return proc.ExitCode;
			}
		}

		/// <summary>
		/// Writes an uncompressed 1-bit TIFF, as a scanner does, of pages with a black bar each.
		/// </summary>
		internal static void WriteBilevelTiff(string path, int pages, int width, int height)
		{
			// Bytes per row, rounded up: 600 pixels give (600 + 7) / 8 = 75.
			int rowBytes = (width + 7) / 8;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				// TIFF header: "II" marks little-endian byte order, which matches BinaryWriter,
				// and 42 follows it.
				w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
				// Where the offset of the first image directory goes; it is written as 0 now and
				// patched once the directory's position is known.
				long nextIfdAt = w.BaseStream.Position;
				w.Write(0);
				for (int p = 0; p < pages; p++)
				{
					// pixel data: 1 is black (WhiteIsZero)
					uint dataAt = (uint)w.BaseStream.Position;
					// Page p gets a black bar in rows 50 to 349 and columns 50p to 50p+99, so the
					// pages differ: page 0 covers columns 0–99 and page 2 covers columns 100–199.
					for (int y = 0; y < height; y++)
					{
						byte[] row = new byte[rowBytes];
						// Bits run from the high bit of each byte: x = 50 sets 0x80 >> 2 = 0x20 in
						// byte 6.
						for (int x = 0; x < width; x++)
							if (y >= 50 && y < 350 && x >= 50 * p && x < 50 * p + 100)
								row[x / 8] |= (byte)(0x80 >> (x % 8));
						w.Write(row);
					}
					// The pixel data comes before its directory, so dataAt is known when the
					// directory is written. The previous link, in the header or the last
					// directory, is pointed here before the stream returns to write the directory.
					uint ifdAt = (uint)w.BaseStream.Position;
					w.BaseStream.Position = nextIfdAt;
					w.Write(ifdAt);
					w.BaseStream.Position = ifdAt;
					// tag, type (3 SHORT, 4 LONG), value
					uint[,] entries = {
						{ 256, 4, (uint)width }, { 257, 4, (uint)height }, { 258, 3, 1 }, { 259, 3, 1 },
						{ 262, 3, 0 }, { 273, 4, dataAt }, { 277, 3, 1 }, { 278, 4, (uint)height },
						{ 279, 4, (uint)(rowBytes * height) } };
					// 9 entries of 12 bytes each: tag, type, a count of 1 and the value. The last
					// entry records rowBytes * height = 75 * 800 = 60000, the size of the pixel
					// data just written.
					w.Write((ushort)entries.GetLength(0));
					for (int i = 0; i < entries.GetLength(0); i++)
					{
						w.Write((ushort)entries[i, 0]);
						w.Write((ushort)entries[i, 1]);
						w.Write(1);
						// A SHORT value fills the first two bytes of the four-byte value field and
						// is padded with zeros, while a LONG fills all four.
						if (entries[i, 1] == 3)
						{
							w.Write((ushort)entries[i, 2]);
							w.Write((ushort)0);
						}
						else
							w.Write(entries[i, 2]);
					}
					// Link to the next directory: the next page patches it, and after the last
					// page it stays 0, which ends the chain.
					nextIfdAt = w.BaseStream.Position;
					w.Write(0);
				}
			}
		}
	}
}
