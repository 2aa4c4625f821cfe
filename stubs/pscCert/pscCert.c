/*
 * Stand-in for pscCert.dll, the native certificate checker that frmProjects.verifyCert calls
 * through DllImport. The Windows DLL cannot be had: this file is built with gcc into the shared
 * library that the pscCert resource holds, and Program writes it out as pscCert.dll.
 *
 * verifyCert returns frmProjects.CertStatus: 0 certUnknown when the file cannot be read,
 * 1 certNone when its [Main] section has no Certification= line, 2 certOK when that value (less
 * an optional "3:") equals the file's checksum, 3 certInvalid otherwise. The checksum is the
 * 32-bit FNV-1a over the file's lines in order, each without its line end, leaving out lines
 * whose key starts with "Certification", as 8 upper-case hex digits.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static const char *skip_blanks(const char *s, const char *end)
{
    while (s < end && (*s == ' ' || *s == '\t'))
        s++;
    return s;
}

int verifyCert(const char *fileName)
{
    char *path = strdup(fileName), *data, *p, *end, *q, stored[64] = "", sum[9];
    unsigned int hash = 2166136261u;
    int inMain = 0, found = 0;
    long size;
    FILE *f;

    for (q = path; *q; q++)
        if (*q == '\\')            /* the program hands on Windows paths */
            *q = '/';
    f = fopen(path, "rb");
    free(path);
    if (f == NULL)
        return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    data = malloc(size + 1);
    if (size < 0 || fread(data, 1, size, f) != (size_t)size)
    {
        fclose(f);
        free(data);
        return 0;
    }
    fclose(f);

    for (p = data; p < data + size; p = end + 1)
    {
        const char *s, *eq, *lineEnd;
        end = memchr(p, '\n', data + size - p);
        if (end == NULL)
            end = data + size;
        lineEnd = (end > p && end[-1] == '\r') ? end - 1 : end;
        s = skip_blanks(p, lineEnd);
        if (s < lineEnd && *s == '[')
            inMain = lineEnd - s >= 6 && strncasecmp(s, "[Main]", 6) == 0;
        if (lineEnd - s >= 13 && strncasecmp(s, "Certification", 13) == 0)
        {
            eq = skip_blanks(s + 13, lineEnd);
            if (inMain && eq < lineEnd && *eq == '=')
            {
                const char *v = skip_blanks(eq + 1, lineEnd), *ve = lineEnd;
                while (ve > v && (ve[-1] == ' ' || ve[-1] == '\t'))
                    ve--;
                if (ve - v >= 2 && strncmp(v, "3:", 2) == 0)
                    v += 2;
                if (ve - v < (long)sizeof(stored))
                {
                    memcpy(stored, v, ve - v);
                    stored[ve - v] = 0;
                }
                found = 1;
            }
            continue;
        }
        for (q = p; q < lineEnd; q++)
        {
            hash ^= (unsigned char)*q;
            hash *= 16777619u;
        }
    }
    free(data);
    if (!found)
        return 1;
    sprintf(sum, "%08X", hash);
    return strcasecmp(stored, sum) == 0 ? 2 : 3;
}
