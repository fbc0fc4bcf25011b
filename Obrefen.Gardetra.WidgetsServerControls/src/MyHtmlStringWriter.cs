using System.IO;
using System.Text;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    /// <summary>
    /// Rendered text goes into the output buffer, not the wrapped writer. Each overridden Write overload
    /// compacts its own piece with CompressionWriter.CompressString before appending, so text split
    /// across calls is never compacted as one string.
    /// </summary>
    public class MyHtmlStringWriter : System.Web.UI.HtmlTextWriter
    {
        private System.IO.TextWriter writer;
        private StringBuilder output = new StringBuilder();

        public MyHtmlStringWriter(System.IO.TextWriter writer) : base(writer)
        {
            this.writer = writer;
            InnerWriter = new StringWriter(output);
        }

        /// <summary> 
        /// Convenience method that will return the string that has been rendered.
        /// </summary> 
        public virtual string Read()
        {
            // Read does not clear the buffer; repeated calls return everything written so far.
            return output.ToString();
        }
        /// <summary> 
        /// Overloaded Write methods that delegates to StringWriter. 
        /// </summary> 
        /// <param name="s"></param> 
        public override void Write(string s)
        {
            output.Append(CompressionWriter.CompressString(s));
        }
        public override void Write(object o)
        {
            // A null object throws NullReferenceException here rather than writing nothing.
            output.Append(CompressionWriter.CompressString(o.ToString()));
        }
        public override void Write(long v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(int v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(float v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(double v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(char v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(bool v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(decimal v)
        {
            output.Append(CompressionWriter.CompressString(v.ToString()));
        }
        public override void Write(char[] v)
        {
            output.Append(CompressionWriter.CompressString(new string(v)));
        }
    }
}
