/* Stand-in for the native GEDCOM/legacy-file import library ImExGED.dll, which ImportHelperLib
 * (036) calls through DllImport. Only the functions on ImportHelper's path are exported.
 * Opening the library is done for real; reading another program's tree file (PAF, TMG, Legacy,
 * Generations, old .FTW) is a whole file-format engine that is not here: AA_ImportFile answers
 * Fatal, the failure code GedCom.ImportFile turns into its "internal error while importing file"
 * exception, which ImportHelper writes to its header file as an "onex" record. */
#include <string.h>

enum { StatusSuccess = 0, StatusFatal = 1 };

static int initialized;

int AA_GlobalInit(const char *path, int logType, void *log, char *outputPath, int pathChars, char needCompare)
{
    (void)path; (void)logType; (void)log; (void)needCompare;
    if (outputPath != NULL && pathChars > 0)
        outputPath[0] = '\0';
    initialized = 1;
    return StatusSuccess;
}

int AA_GlobalInitOptStr(const char *path, int logType, void *log, char *outputPath, int pathChars, char needCompare, const char *options)
{
    (void)options;
    return AA_GlobalInit(path, logType, log, outputPath, pathChars, needCompare);
}

int AA_ImportFile(const char *file, void *import)
{
    (void)file; (void)import;
    return StatusFatal;
}
