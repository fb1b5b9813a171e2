using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Einvoice.Util
{
    /// <summary>Renders pages of a PDF document into image files through the Ghostscript API (gsapi_*).</summary>
    public sealed class PdfGsConvert
    {
        private const int ArgEncodingUtf8 = 1;
        private const int ErrorQuit = -101;

        /// <summary>Gets or sets count of threads Ghostscript renders with.</summary>
        public int RenderingThreads { get; set; }

        /// <summary>Gets or sets anti-aliasing of text and graphics: 1, 2 or 4 bits.</summary>
        public int TextAlphaBit { get; set; }

        /// <summary>Gets or sets the first page to render, counted from 1.</summary>
        public int FirstPageToConvert { get; set; }

        /// <summary>Gets or sets the last page to render, counted from 1.</summary>
        public int LastPageToConvert { get; set; }

        /// <summary>Gets or sets the Ghostscript output device, for example png16m.</summary>
        public string OutputFormat { get; set; }

        /// <summary>Gets or sets horizontal resolution in dots per inch.</summary>
        public int ResolutionX { get; set; }

        /// <summary>Gets or sets vertical resolution in dots per inch.</summary>
        public int ResolutionY { get; set; }

        /// <summary>Gets or sets the password of the document, or null.</summary>
        public string Password { get; set; }

        /// <summary>Gets or sets width of the output image in pixels, used with ForcePageSize.</summary>
        public int Width { get; set; }

        /// <summary>Gets or sets height of the output image in pixels, used with ForcePageSize.</summary>
        public int Height { get; set; }

        /// <summary>Gets or sets whether the output image has exactly Width x Height pixels.</summary>
        public bool ForcePageSize { get; set; }

        /// <summary>Gets or sets whether the page is scaled to fit the output image.</summary>
        public bool FitPage { get; set; }

        /// <summary>Renders the pages of the input document into the output file.</summary>
        /// <param name="inputFilePath">Path of the PDF document.</param>
        /// <param name="outputFilePath">Path of the image file to write.</param>
        /// <exception cref="InvalidOperationException">Ghostscript failed.</exception>
        public void Convert(string inputFilePath, string outputFilePath)
        {
            var args = new List<string> { "gs", "-dNOPAUSE", "-dBATCH", "-dSAFER", "-dQUIET", "-sDEVICE=" + this.OutputFormat };
            args.Add(string.Format(CultureInfo.InvariantCulture, "-dFirstPage={0}", this.FirstPageToConvert));
            args.Add(string.Format(CultureInfo.InvariantCulture, "-dLastPage={0}", this.LastPageToConvert));
            args.Add(string.Format(CultureInfo.InvariantCulture, "-r{0}x{1}", this.ResolutionX, this.ResolutionY));
            if (this.TextAlphaBit > 0)
            {
                args.Add(string.Format(CultureInfo.InvariantCulture, "-dTextAlphaBits={0}", this.TextAlphaBit));
                args.Add(string.Format(CultureInfo.InvariantCulture, "-dGraphicsAlphaBits={0}", this.TextAlphaBit));
            }

            if (this.RenderingThreads > 0)
            {
                args.Add(string.Format(CultureInfo.InvariantCulture, "-dNumRenderingThreads={0}", this.RenderingThreads));
            }

            if (this.ForcePageSize)
            {
                args.Add(string.Format(CultureInfo.InvariantCulture, "-g{0}x{1}", this.Width, this.Height));
                args.Add("-dFIXEDMEDIA");
            }

            if (this.FitPage)
            {
                args.Add("-dPDFFitPage");
            }

            if (!string.IsNullOrEmpty(this.Password))
            {
                args.Add("-sPDFPassword=" + this.Password);
            }

            args.Add("-sOutputFile=" + outputFilePath);
            args.Add(inputFilePath);

            run(args);
        }

        private static void run(List<string> args)
        {
            IntPtr instance;
            check(gsapi_new_instance(out instance, IntPtr.Zero), "gsapi_new_instance");
            var argv = new IntPtr[args.Count];
            try
            {
                check(gsapi_set_arg_encoding(instance, ArgEncodingUtf8), "gsapi_set_arg_encoding");
                for (int i = 0; i < args.Count; i++)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(args[i] + "\0");
                    argv[i] = Marshal.AllocHGlobal(bytes.Length);
                    Marshal.Copy(bytes, 0, argv[i], bytes.Length);
                }

                int initResult = gsapi_init_with_args(instance, argv.Length, argv);
                int exitResult = gsapi_exit(instance);
                check(initResult == ErrorQuit ? 0 : initResult, "gsapi_init_with_args");
                check(exitResult, "gsapi_exit");
            }
            finally
            {
                gsapi_delete_instance(instance);
                foreach (var arg in argv)
                {
                    Marshal.FreeHGlobal(arg);
                }
            }
        }

        private static void check(int result, string function)
        {
            if (result < 0)
            {
                throw new InvalidOperationException("Ghostscript failed to render the document (" + function + " returned " + result + ").");
            }
        }

        [DllImport("gsdll32.dll")]
        private static extern int gsapi_new_instance(out IntPtr instance, IntPtr callerHandle);

        [DllImport("gsdll32.dll")]
        private static extern int gsapi_set_arg_encoding(IntPtr instance, int encoding);

        [DllImport("gsdll32.dll")]
        private static extern int gsapi_init_with_args(IntPtr instance, int argc, IntPtr[] argv);

        [DllImport("gsdll32.dll")]
        private static extern int gsapi_exit(IntPtr instance);

        [DllImport("gsdll32.dll")]
        private static extern void gsapi_delete_instance(IntPtr instance);
    }
}
