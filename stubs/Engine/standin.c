/* Stands in for the native engine: reading of the engine stand-in's message and template
 * files, shared by libScreenHandler.so and libResourceAccess.so. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include "standin.h"

char *standin_trim(char *s)
{
	char *e;
	while (*s == ' ' || *s == '\t')
		memmove(s, s + 1, strlen(s));
	e = s + strlen(s);
	while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n'))
		*--e = 0;
	return s;
}

static void chomp(char *s)
{
	size_t n = strlen(s);
	while (n > 0 && (s[n - 1] == '\n' || s[n - 1] == '\r'))
		s[--n] = 0;
}

/* Line format: "NNNN HWBBB text", H hold type, W icon, BBB buttons, '_' = blank. */
int standin_message(int no, char *flags, char *text)
{
	char line[256];
	FILE *f = fopen(STANDIN_DIR "messages.txt", "r");
	int i;

	if (f == NULL)
		return -1;
	while (fgets(line, sizeof line, f) != NULL) {
		chomp(line);
		if (line[0] == '#' || strlen(line) < 10 || !isdigit((unsigned char)line[0]))
			continue;
		if (atoi(line) != no || line[4] != ' ')
			continue;
		for (i = 0; i < 5; i++)
			flags[i] = line[5 + i] == '_' ? ' ' : line[5 + i];
		flags[5] = 0;
		text[0] = 0;
		if (strlen(line) > 11)
			strncat(text, line + 11, MESSAGE_TEXT_MAX);
		fclose(f);
		return 1;
	}
	fclose(f);
	return 0;
}

void *standin_open_template(const char *name)
{
	char path[256];
	FILE *f;

	snprintf(path, sizeof path, STANDIN_DIR "templates/%s.txt", name);
	f = fopen(path, "r");
	if (f == NULL && strlen(name) > 2 && strncmp(name, "SS", 2) != 0) {
		snprintf(path, sizeof path, STANDIN_DIR "templates/SS%s.txt", name + 2);
		f = fopen(path, "r");
	}
	return f;
}

int standin_next_line(void *file, char *line, int size)
{
	while (fgets(line, size, (FILE *)file) != NULL) {
		chomp(line);
		if (line[0] == '#' || line[0] == 0)
			continue;
		return 1;
	}
	return 0;
}

void standin_close(void *file)
{
	fclose((FILE *)file);
}
