/*
 * Stand-in for Windows' shell32.dll, for running off Windows: answers the one call that
 * ProjectStrings makes, SHGetSpecialFolderPath, from the environment variables that Windows
 * itself sets for those folders. The build compiles it into libshell32.dll.so beside the
 * program, where Mono looks for "shell32.dll".
 */
#include <stdlib.h>
#include <string.h>

#define MAX_PATH 260
#define CSIDL_COMMON_APPDATA 35
#define CSIDL_PROGRAM_FILES_COMMON 43

/* Writes the folder into path (MAX_PATH characters at most) and returns nonzero; an unknown
 * folder, or one not set, gives an empty path and 0. */
int SHGetSpecialFolderPath(void *hwndOwner, char *path, int folder, int create)
{
    const char *value = NULL;
    if (folder == CSIDL_COMMON_APPDATA)
        value = getenv("ProgramData");
    else if (folder == CSIDL_PROGRAM_FILES_COMMON)
        value = getenv("CommonProgramFiles");

    path[0] = '\0';
    if (value == NULL || strlen(value) >= MAX_PATH)
        return 0;
    strcpy(path, value);
    return 1;
}
