/* Stands in for the native engine's ResourceAccess library: GETTEMPLATE and GETMESSAGE serve
 * screen templates and messages from the text files in standin/ (standin/templates/<NAME>.txt
 * and standin/messages.txt, relative to the working directory, which is the install folder). */
#include <stdio.h>
#include <string.h>
#include "standin.h"

#define TEMPLATE_BUFFER 64100
#define TEMPLATE_REQUEST 10
#define MESSAGE_BUFFER 100
#define MESSAGE_RECORD 90

/* buf: 2-digit language + template name in 8 on entry; the records from offset 10 on exit,
 * each 160 bytes: the 6-character name followed by the line of the file, blank padded. */
int GETTEMPLATE(unsigned char *buf)
{
	char name[9];
	char line[512];
	void *f;
	int pos = TEMPLATE_REQUEST;
	int n;

	memcpy(name, buf + 2, 8);
	name[8] = 0;
	standin_trim(name);
	memset(buf + TEMPLATE_REQUEST, ' ', TEMPLATE_BUFFER - TEMPLATE_REQUEST);
	f = standin_open_template(name);
	if (f == NULL)
		return 1;
	while (pos + TEMPLATE_LINE_MAX <= TEMPLATE_BUFFER && standin_next_line(f, line, sizeof line)) {
		n = strlen(line);
		if (n > TEMPLATE_LINE_MAX - 6)
			n = TEMPLATE_LINE_MAX - 6;
		memcpy(buf + pos, name, strlen(name));
		memcpy(buf + pos + 6, line, n);
		pos += TEMPLATE_LINE_MAX;
	}
	standin_close(f);
	return 0;
}

/* buf: language 2 + system + message number 4 + status digit, NUL terminated. The status
 * digit becomes 0 (found), 1 (not found) or 3 (no message file); the record follows the
 * request: "LLSS" + hold type + blank + icon + 3 buttons + text, blank padded. */
int GETMESSAGE(unsigned char *buf)
{
	char flags[6], text[MESSAGE_TEXT_MAX + 1];
	char record[MESSAGE_RECORD + 1];
	int n = strlen((char *)buf);
	int no, found, len;

	if (n < 7 || n >= MESSAGE_BUFFER)
		return 1;
	no = (buf[n - 5] - '0') * 1000 + (buf[n - 4] - '0') * 100 + (buf[n - 3] - '0') * 10 + (buf[n - 2] - '0');
	found = standin_message(no, flags, text);
	len = MESSAGE_BUFFER - n < MESSAGE_RECORD ? MESSAGE_BUFFER - n : MESSAGE_RECORD;
	memset(buf + n, ' ', MESSAGE_BUFFER - n);
	if (found < 0) {
		buf[n - 1] = '3';
		return 1;
	}
	if (found == 0) {
		buf[n - 1] = '1';
		return 1;
	}
	buf[n - 1] = '0';
	snprintf(record, sizeof record, "%.2sSS%c %c%.3s%s", (char *)buf, flags[0], flags[1], flags + 2, text);
	memcpy(buf + n, record, strlen(record) < (size_t)len ? strlen(record) : (size_t)len);
	return 0;
}
