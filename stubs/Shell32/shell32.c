/*
 * Stand-in for the two Shell32.DLL functions that the plug-in loaders (002, 010, 013, 020) call
 * through P/Invoke: SHGetSpecialFolderLocation and SHGetPathFromIDList. Built to
 * libShell32.DLL.so beside the assembly that calls it, so Mono finds it under the name
 * "Shell32.DLL". It answers as Windows does for the common folders: the common desktop is
 * $PUBLIC/Desktop and the common start menu lies under $PUBLIC too. The "ID list" handed out is
 * the folder's path itself.
 */
#include <stdlib.h>
#include <string.h>

#define CSIDL_COMMON_STARTMENU 0x0016
#define CSIDL_COMMON_DESKTOPDIRECTORY 0x0019
#define E_INVALIDARG ((int)0x80070057)
#define E_FAIL ((int)0x80004005)
#define MAX_PATH 260

int SHGetSpecialFolderLocation(void *hwndOwner, int nFolder, char **ppidl)
{
    const char *folder;
    const char *root = getenv("PUBLIC");
    (void)hwndOwner;
    *ppidl = NULL;
    if (nFolder == CSIDL_COMMON_DESKTOPDIRECTORY)
        folder = "/Desktop";
    else if (nFolder == CSIDL_COMMON_STARTMENU)
        folder = "/Start Menu";
    else
        return E_INVALIDARG;
    if (root == NULL || *root == '\0')
        return E_FAIL;
    *ppidl = malloc(strlen(root) + strlen(folder) + 1);
    if (*ppidl == NULL)
        return E_FAIL;
    strcpy(*ppidl, root);
    /* PUBLIC may end in a separator; the folder name starts with one. */
    if ((*ppidl)[strlen(root) - 1] == '/')
        (*ppidl)[strlen(root) - 1] = '\0';
    strcat(*ppidl, folder);
    return 0;
}

int SHGetPathFromIDList(const char *pidl, char *pszPath)
{
    if (pidl == NULL || pszPath == NULL || strlen(pidl) >= MAX_PATH)
        return 0;
    strcpy(pszPath, pidl);
    return 1;
}
