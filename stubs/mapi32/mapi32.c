/*
 * Stand-in for the mail client behind Simple MAPI (mapi32.dll), for tests and tries on this
 * machine only. MAPISendMail writes each message (subject, body, recipients, attachment paths)
 * as a text file into the folder named by the environment variable EINVOICE_MAPI_OUTBOX, and
 * fails with MAPI_E_FAILURE when that variable is unset or the file cannot be written.
 * Build: gcc -shared -fPIC -o libmapi32.so mapi32.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

typedef uint32_t ULONG;

typedef struct {
    ULONG ulReserved;
    ULONG ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved;
    ULONG flFlags;
    ULONG nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    ULONG flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static const char *text(const char *value)
{
    return value ? value : "";
}

ULONG MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, ULONG flags, ULONG reserved)
{
    const char *outbox = getenv("EINVOICE_MAPI_OUTBOX");
    char path[4096];
    int fd;
    FILE *file;
    ULONG i;

    if (outbox == NULL || message == NULL)
        return MAPI_E_FAILURE;
    snprintf(path, sizeof path, "%s/message-XXXXXX", outbox);
    fd = mkstemp(path);
    if (fd < 0 || (file = fdopen(fd, "w")) == NULL)
        return MAPI_E_FAILURE;

    fprintf(file, "Subject: %s\n", text(message->lpszSubject));
    for (i = 0; i < message->nRecipCount; i++)
        fprintf(file, "To: %s <%s>\n", text(message->lpRecips[i].lpszName), text(message->lpRecips[i].lpszAddress));
    for (i = 0; i < message->nFileCount; i++)
        fprintf(file, "Attachment: %s\n", text(message->lpFiles[i].lpszPathName));
    fprintf(file, "\n%s\n", text(message->lpszNoteText));
    fclose(file);
    return SUCCESS_SUCCESS;
}
