using System;
using System.Globalization;
using Einvoice.Util;

namespace EinvoiceUI.ConsoleInterface
{
    /// <summary>
    /// Command line of the program and signing from it (the /Sign switch).
    /// </summary>
    internal static class ConsoleAppController
    {
        /// <summary>
        /// Exit code of the program; the views set it on failures.
        /// </summary>
        public static AppResultCode ResultCode { get; set; }

        /// <summary>
        /// Reads the switches that ShowHelp lists; names are not case sensitive and numbers use the
        /// invariant culture. A text without a switch is the document to open.
        /// </summary>
        /// <exception cref="ArgumentException">An unknown switch, or a switch without its value.</exception>
        public static CommandLineParams ParseCommandLine(string[] args)
        {
            var result = new CommandLineParams();
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i].ToLowerInvariant();
                switch (name)
                {
                    case "/?":
                    case "/help":
                        result.HelpSwitchSpecified = true;
                        break;
                    case "/lang":
                        result.LangSwitchSpecified = true;
                        break;
                    case "/cert":
                        result.CertName = valueOf(args, ref i);
                        break;
                    case "/reason":
                        result.ReasonText = valueOf(args, ref i);
                        break;
                    case "/location":
                        result.LocationText = valueOf(args, ref i);
                        break;
                    case "/page":
                        result.SignaturePage = int.Parse(valueOf(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "/scale":
                        result.SignatureScale = double.Parse(valueOf(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "/left":
                        result.SignaturePosition = new Point<double>(double.Parse(valueOf(args, ref i), CultureInfo.InvariantCulture), result.SignaturePosition.Top);
                        break;
                    case "/top":
                        result.SignaturePosition = new Point<double>(result.SignaturePosition.Left, double.Parse(valueOf(args, ref i), CultureInfo.InvariantCulture));
                        break;
                    case "/signimage":
                        result.SignatureFilePath = valueOf(args, ref i);
                        break;
                    case "/password":
                        result.Password = valueOf(args, ref i);
                        break;
                    case "/sign":
                        result.SignSwitchSpecified = true;
                        result.DocumentFilePath = valueOf(args, ref i);
                        break;
                    default:
                        if (name.StartsWith("/", StringComparison.Ordinal))
                        {
                            throw new ArgumentException("Unknown switch: " + args[i]);
                        }
                        result.DocumentFilePath = args[i];
                        break;
                }
            }
            return result;
        }

        private static string valueOf(string[] args, ref int i)
        {
            if (i + 1 >= args.Length)
            {
                throw new ArgumentException("The switch " + args[i] + " needs a value.");
            }
            i++;
            return args[i];
        }

        /// <summary>
        /// Signs the document of the /Sign switch: the signature image first, when one is given, then
        /// the document; the views chain the steps and set ResultCode.
        /// </summary>
        public static void SignDocument(CommandLineParams commandLineParams)
        {
            App.Settings.Signing.PdfFilePath = commandLineParams.DocumentFilePath;
            var view = new ConsoleSignerView();
            var controller = new SignerController(view);
            view.Init(controller, commandLineParams);
            if (commandLineParams.SignatureFilePath != null)
            {
                controller.LoadSignature(commandLineParams.SignatureFilePath);
            }
            else
            {
                controller.LoadDocument(commandLineParams.DocumentFilePath);
            }
        }
    }
}
