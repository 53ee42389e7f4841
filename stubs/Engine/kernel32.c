/* Stands in for the Windows OS function kernel32 GetPrivateProfileString, which Mono lacks:
 * reads one value from an INI file ([section] and key=value lines, names case-insensitive)
 * into ret, or copies def when the file, section or key is missing. Backslashes in the file
 * path are taken as '/'. Returns the number of characters copied. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *trim(char *s)
{
	char *e;
	while (isspace((unsigned char)*s))
		s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1]))
		*--e = 0;
	return s;
}

long GetPrivateProfileString(const char *app, const char *key, const char *def,
	char *ret, int size, const char *file)
{
	char path[1024], line[1024], *s, *eq;
	int in_section = 0;
	const char *value = def != NULL ? def : "";
	FILE *f;
	size_t i;

	if (ret == NULL || size <= 0)
		return 0;
	snprintf(path, sizeof path, "%s", file != NULL ? file : "");
	for (i = 0; path[i]; i++)
		if (path[i] == '\\')
			path[i] = '/';
	f = fopen(path, "r");
	while (f != NULL && app != NULL && key != NULL && fgets(line, sizeof line, f) != NULL) {
		s = trim(line);
		if (*s == '[') {
			char *end = strchr(s, ']');
			if (end != NULL)
				*end = 0;
			in_section = strcasecmp(trim(s + 1), app) == 0;
		} else if (in_section && *s != ';' && (eq = strchr(s, '=')) != NULL) {
			*eq = 0;
			if (strcasecmp(trim(s), key) == 0) {
				char *v = trim(eq + 1);
				size_t n = strlen(v);
				if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
					v[n - 1] = 0;
					v++;
				}
				value = v;
				break;
			}
		}
	}
	snprintf(ret, size, "%s", value);
	if (f != NULL)
		fclose(f);
	return strlen(ret);
}
