/* Stands in for the native engine: shared helpers of the engine stand-in (ScreenHandler and
 * ResourceAccess) that read its data files from standin/ under the working directory. */
#ifndef STANDIN_H
#define STANDIN_H

#define STANDIN_DIR "standin/"
#define TEMPLATE_LINE_MAX 160
#define MESSAGE_TEXT_MAX 80

/* Finds message no in standin/messages.txt. flags gets the 5 indicator characters
 * (hold type, icon, 3 buttons; '_' already turned into blanks), text the text.
 * Returns 1 when found, 0 when not, -1 when the file can't be opened. */
int standin_message(int no, char *flags, char *text);

/* Opens standin/templates/<name>.txt; a template missing for another system falls back to
 * the SS one (e.g. FNAB01 -> SSAB01). Returns NULL when neither exists. */
void *standin_open_template(const char *name);

/* Reads the next template record (comment and empty lines skipped) without its line end. */
int standin_next_line(void *file, char *line, int size);

void standin_close(void *file);

/* Trims blanks at both ends in place and returns s. */
char *standin_trim(char *s);

#endif
