/* Stand-in for wintrust's WinVerifyTrust off Windows: there are no signatures to check here, so
   an existing executable file passes (0) and anything else gets TRUST_E_NOSIGNATURE. */
#include <stdint.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct {
    uint32_t cbStruct;
    const char *path;
    void *file;
    void *knownSubject;
} FileInfo;

typedef struct {
    uint32_t cbStruct;
    void *policyCallbackData, *sipClientData;
    uint32_t uiChoice, revocationChecks, unionChoice;
    FileInfo *file;
} TrustData;

#define UNION_CHOICE_FILE 1
#define TRUST_E_NOSIGNATURE ((int32_t)0x800B0100)

int32_t WinVerifyTrust(void *window, void *action, TrustData *data)
{
    struct stat st;
    if (data->unionChoice == UNION_CHOICE_FILE && data->file && data->file->path
        && stat(data->file->path, &st) == 0 && S_ISREG(st.st_mode) && access(data->file->path, X_OK) == 0)
        return 0;
    return TRUST_E_NOSIGNATURE;
}
