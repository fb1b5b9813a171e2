/*
 * Collects recipient addresses and attachment paths in two lists, then SendEmailPopup copies them
 * into unmanaged arrays of Simple MAPI structures, passes them to MAPISendMail inside a
 * MapiMessage, and frees the arrays afterwards. AddRecipientTo and AddAttachment must be called
 * before SendEmailPopup. The lists are never cleared, so a second send repeats the earlier
 * recipients and files along with any added since.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Einvoice.Util
{
    /// <summary>Hands an e-mail message to the system's mail client through Simple MAPI (MAPISendMail).</summary>
    public sealed class Mapi
    {
        /// <summary>
        /// MapiLogonUI lets the client ask for a logon when needed; MapiDialog makes it show the
        /// message for the user to edit and send, rather than send it at once.
        /// </summary>
        private const int MapiLogonUI = 0x00000001;
        private const int MapiDialog = 0x00000008;
        /// <summary>
        /// Recipient class of a primary (To) recipient.
        /// </summary>
        private const int MapiTo = 1;

        /// <summary>
        /// Both lists keep the order of addition and keep duplicates.
        /// </summary>
        private readonly List<string> recipientsTo = new List<string>();
        private readonly List<string> attachments = new List<string>();

        /// <summary>Adds a recipient of the message.</summary>
        /// <param name="email">E-mail address.</param>
        public void AddRecipientTo(string email)
        {
            this.recipientsTo.Add(email);
        }

        /// <summary>Adds a file attached to the message.</summary>
        /// <param name="filePath">Path of the file.</param>
        public void AddAttachment(string filePath)
        {
            this.attachments.Add(filePath);
        }

        /// <summary>Shows the message in the mail client, where the user sends it.</summary>
        /// <param name="subject">Subject of the message.</param>
        /// <param name="body">Text of the message.</param>
        /// <exception cref="InvalidOperationException">The mail client failed or is missing.</exception>
        public void SendEmailPopup(string subject, string body)
        {
            var message = new MapiMessage { Subject = subject, NoteText = body };
            // Holds one freeing action per allocated array; the finally block runs them whether
            // MAPISendMail succeeds or the error below is thrown.
            var cleanup = new List<Action>();
            try
            {
                // Each count must match the number of structures in its array; an empty list gives
                // count 0 and a null pointer.
                message.RecipCount = this.recipientsTo.Count;
                message.Recips = toArray(cleanup, this.recipientsTo, address => new MapiRecipDesc { RecipClass = MapiTo, Name = address, Address = "SMTP:" + address });
                message.FileCount = this.attachments.Count;
                // Position -1 keeps the attachment out of the body text; FileName stays null, so
                // the client takes the name from PathName.
                message.Files = toArray(cleanup, this.attachments, path => new MapiFileDesc { Position = -1, PathName = path });

                // With no session and no window handle, MAPISendMail opens its own session.
                int error = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiLogonUI | MapiDialog, 0);
                // Any nonzero result is turned into an exception, including the one the client
                // returns when the user cancels the dialog.
                if (error != 0)
                {
                    throw new InvalidOperationException("The mail client failed to send the message (MAPI error " + error + ").");
                }
            }
            finally
            {
                cleanup.ForEach(action => action());
            }
        }

        /// <summary>Copies the values as an unmanaged array of T; cleanup frees it.</summary>
        private static IntPtr toArray<T>(List<Action> cleanup, List<string> values, Func<string, T> create)
        {
            if (values.Count == 0)
            {
                return IntPtr.Zero;
            }

            // The size is that of the marshalled layout; elements lie one after another, so with a
            // size of 24 bytes the third element starts 48 bytes in.
            int size = Marshal.SizeOf(typeof(T));
            IntPtr array = Marshal.AllocHGlobal(size * values.Count);
            for (int i = 0; i < values.Count; i++)
            {
                // The block is fresh from AllocHGlobal, so there is no old structure to free;
                // StructureToPtr makes unmanaged copies of the string fields.
                Marshal.StructureToPtr(create(values[i]), new IntPtr(array.ToInt64() + (i * size)), false);
            }

            cleanup.Add(() =>
            {
                for (int i = 0; i < values.Count; i++)
                {
                    // DestroyStructure frees the string copies inside each element; freeing only
                    // the block would leave them allocated.
                    Marshal.DestroyStructure(new IntPtr(array.ToInt64() + (i * size)), typeof(T));
                }

                Marshal.FreeHGlobal(array);
            });

            return array;
        }

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Because this is a class, it is passed to MAPISendMail as a pointer to its marshalled
        /// copy. The field order must match the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private sealed class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int Reserved;
            public int RecipClass;
            public string Name;
            public string Address;
            /// <summary>
            /// No address book entry is given, so the client resolves the recipient by its Address.
            /// </summary>
            public int EIDSize;
            public IntPtr EntryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }
    }
}
