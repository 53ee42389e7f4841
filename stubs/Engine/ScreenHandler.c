/* Stands in for the native engine's ScreenHandler library: SetCallback keeps the front end's
 * callback, StartSunSystems runs the session on the calling thread by calling it back with
 * the two-letter action codes (open, templates, fields, messages, windows, reports, ...),
 * and StopSunSystems ends the session. What runs next follows the codes, field values and
 * statuses the front end writes back into the parameter and data blocks. The engine's data
 * (accounts, ledger entries, databases) lives in text files in standin/ under the working
 * directory, which the front end sets to the install folder. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <time.h>
#include <unistd.h>
#include "standin.h"

typedef int (*callback_t)(char *action, char *params, char *data);

#define PARAM_SIZE 5000
#define DATA_SIZE 160
#define TEXT_SIZE 62
#define AMOUNT_AREA 62
#define SCREEN_AREA 4100
#define SCREEN_AREA_LEN 36
#define MAX_FIELDS 100
#define MAX_ACCOUNTS 200
#define MAX_ENTRIES 1000
#define MAX_LINES 1200

enum { R_MENU, R_EXIT, R_SWITCH };

/* One parameter block and one data block for the whole run: the front end keeps pointers
 * to them and writes into them later. */
static char P[PARAM_SIZE];
static char D[DATA_SIZE];
static char A[3];
static callback_t callback;
static volatile int stop_requested;

static char sys[3] = "SS";
static char db[4];
static char db_format = 'B';
static char db_name[31];
static int year, month, day;
static char yes_key = 'Y', main_key = 'M', exit_key = 'X';
static char page_down = 'D', page_up = 'U';
static char val[DATA_SIZE + 1];
static char pending_sel[20];

struct field { int win, no, size, line; char type, just, disp; };
static struct field fields[MAX_FIELDS];
static int field_count;

struct account { char code[7]; char name[31]; };
static struct account accounts[MAX_ACCOUNTS];
static int account_count;

struct entry { char code[7]; char text[41]; long amount; };
static struct entry entries[MAX_ENTRIES];
static int entry_count, current_entry;

static char *lines[MAX_LINES];
static int line_count;

/* ---- parameter and data blocks ---- */

static void pset(int off, int len, const char *s)
{
	int n = strlen(s), i;
	for (i = 0; i < len; i++)
		P[off + i] = i < n ? s[i] : ' ';
}

static void pnum(int off, int len, long v)
{
	char b[32];
	int n = snprintf(b, sizeof b, "%0*ld", len, v);
	memcpy(P + off, b + n - len, len);
}

static char *pget(int off, int len, char *out)
{
	int i;
	for (i = 0; i < len && P[off + i] != 0; i++)
		out[i] = P[off + i];
	out[i] = 0;
	return standin_trim(out);
}

static long pint(int off, int len)
{
	char b[16];
	return atol(pget(off, len, b));
}

static void dset(const char *s)
{
	int n = strlen(s);
	memset(D, ' ', DATA_SIZE);
	memcpy(D, s, n < DATA_SIZE ? n : DATA_SIZE);
}

/* Text area of the data block, trimmed; a NUL ends it. */
static char *dtext(int len)
{
	int i;
	for (i = 0; i < len && D[i] != 0; i++)
		val[i] = D[i];
	val[i] = 0;
	return standin_trim(val);
}

static void upper(char *s)
{
	for (; *s; s++)
		*s = toupper((unsigned char)*s);
}

static char status(void)
{
	return P[4110] == 0 ? ' ' : P[4110];
}

static void clear_screen_area(void)
{
	memset(P + SCREEN_AREA, ' ', SCREEN_AREA_LEN);
}

static int call(const char *action)
{
	A[0] = action[0];
	A[1] = action[1] != 0 ? action[1] : ' ';
	A[2] = 0;
	return callback(A, P, D);
}

/* ---- amounts: 15 integer digits + 3 decimals, the last digit with 0x40 when negative ---- */

static void amount_to_area(long v, char *area)
{
	char b[32];
	snprintf(b, sizeof b, "%018ld", v < 0 ? -v : v);
	memcpy(area, b, 18);
	if (v < 0)
		area[17] |= 0x40;
}

static int area_to_amount(const char *area, long *v)
{
	long r = 0;
	int i, neg = 0;
	for (i = 0; i < 18; i++) {
		char c = area[i];
		if (i == 17 && (c & 0x40) && isdigit((unsigned char)(c & ~0x40))) {
			neg = 1;
			c &= ~0x40;
		}
		if (!isdigit((unsigned char)c))
			return 0;
		r = r * 10 + (c - '0');
	}
	*v = neg ? -r : r;
	return 1;
}

static int parse_amount(const char *s, long *v)
{
	long whole = 0, frac = 0;
	int neg = 0, digits = 0, places = -1;
	for (; *s; s++) {
		if (*s == '-')
			neg = 1;
		else if (*s == '.')
			places = 0;
		else if (isdigit((unsigned char)*s)) {
			digits++;
			if (places < 0)
				whole = whole * 10 + (*s - '0');
			else if (places < 3) {
				frac = frac * 10 + (*s - '0');
				places++;
			}
		} else if (*s != ',' && *s != ' ')
			return 0;
	}
	if (digits == 0)
		return 0;
	while (places < 3) {
		frac *= 10;
		places = places < 0 ? 1 : places + 1;
	}
	*v = (whole * 1000 + frac) * (neg ? -1 : 1);
	return 1;
}

static char *format_amount(long v, char *out)
{
	char digits[32], grouped[48];
	long cents = (v < 0 ? -v : v) / 10;
	int n, i, j = 0;
	n = snprintf(digits, sizeof digits, "%ld", cents / 100);
	for (i = 0; i < n; i++) {
		if (i > 0 && (n - i) % 3 == 0)
			grouped[j++] = ',';
		grouped[j++] = digits[i];
	}
	grouped[j] = 0;
	sprintf(out, "%s%s.%02ld", v < 0 ? "-" : "", grouped, cents % 100);
	return out;
}

/* ---- data files ---- */

static void load_accounts(void)
{
	char line[256];
	FILE *f = fopen(STANDIN_DIR "accounts.txt", "r");
	account_count = 0;
	while (f != NULL && fgets(line, sizeof line, f) != NULL && account_count < MAX_ACCOUNTS) {
		char *s = standin_trim(line), *sp;
		if (*s == '#' || *s == 0)
			continue;
		sp = strchr(s, ' ');
		snprintf(accounts[account_count].code, 7, "%.*s", sp ? (int)(sp - s) : (int)strlen(s), s);
		snprintf(accounts[account_count].name, 31, "%s", sp ? standin_trim(sp) : "");
		account_count++;
	}
	if (f != NULL)
		fclose(f);
}

static struct account *find_account(const char *code)
{
	int i;
	for (i = 0; i < account_count; i++)
		if (strcmp(accounts[i].code, code) == 0)
			return &accounts[i];
	return NULL;
}

/* Ledger lines: "CODE|DESCRIPTION|AMOUNT". */
static void load_entries(void)
{
	char line[256];
	FILE *f = fopen(STANDIN_DIR "ledger.txt", "r");
	entry_count = 0;
	while (f != NULL && fgets(line, sizeof line, f) != NULL && entry_count < MAX_ENTRIES) {
		char *s = standin_trim(line), *a, *b;
		struct entry *e = &entries[entry_count];
		if (*s == '#' || (a = strchr(s, '|')) == NULL || (b = strchr(a + 1, '|')) == NULL)
			continue;
		*a = *b = 0;
		snprintf(e->code, sizeof e->code, "%s", s);
		snprintf(e->text, sizeof e->text, "%s", a + 1);
		if (parse_amount(b + 1, &e->amount))
			entry_count++;
	}
	if (f != NULL)
		fclose(f);
}

static void save_entries(void)
{
	char amount[32];
	int i;
	FILE *f = fopen(STANDIN_DIR "ledger.txt", "w");
	if (f == NULL)
		return;
	fprintf(f, "# Stands in for the native engine's ledger: account|description|amount (the engine rewrites it)\n");
	for (i = 0; i < entry_count; i++) {
		snprintf(amount, sizeof amount, "%s%ld.%02ld", entries[i].amount < 0 ? "-" : "",
			labs(entries[i].amount) / 1000, labs(entries[i].amount) / 10 % 100);
		fprintf(f, "%s|%s|%s\n", entries[i].code, entries[i].text, amount);
	}
	fclose(f);
}

/* Databases: "CODE F name", F = date format A (MM/DD/YYYY), B (DD/MM/YYYY), C (YYYY/MM/DD). */
static int find_database(const char *code)
{
	char line[256];
	FILE *f = fopen(STANDIN_DIR "databases.txt", "r");
	int found = 0;
	while (!found && f != NULL && fgets(line, sizeof line, f) != NULL) {
		char *s = standin_trim(line);
		if (*s == '#' || strlen(s) < 5 || strncasecmp(s, code, strlen(code)) != 0 || s[strlen(code)] != ' ')
			continue;
		snprintf(db, sizeof db, "%s", code);
		db_format = s[strlen(code) + 1];
		snprintf(db_name, sizeof db_name, "%s", standin_trim(s + strlen(code) + 2));
		found = 1;
	}
	if (f != NULL)
		fclose(f);
	return found;
}

/* Field definitions of the template's P lines (window 2 + 'P' + first field 3 + 18-byte slots). */
static void load_fields(const char *name)
{
	char line[512];
	void *f = standin_open_template(name);
	field_count = 0;
	while (f != NULL && standin_next_line(f, line, sizeof line)) {
		int win, no, pos;
		char w[3] = { line[0], line[1], 0 };
		if (strlen(line) < 6 || line[2] != 'P')
			continue;
		win = atoi(w);
		no = (line[3] - '0') * 100 + (line[4] - '0') * 10 + (line[5] - '0');
		for (pos = 6; pos < (int)strlen(line); pos += 18, no++) {
			char slot[19], num[3] = { 0 };
			snprintf(slot, sizeof slot, "%-18.18s", line + pos);
			if (strspn(slot, " ") == 18 || field_count >= MAX_FIELDS)
				continue;
			fields[field_count].win = win;
			fields[field_count].no = no;
			memcpy(num, slot, 2);
			fields[field_count].size = atoi(num);
			memcpy(num, slot + 2, 2);
			fields[field_count].line = atoi(num);
			fields[field_count].type = slot[6];
			fields[field_count].just = slot[7];
			fields[field_count].disp = slot[8];
			field_count++;
		}
	}
	if (f != NULL)
		standin_close(f);
}

static struct field *find_field(int win, int no)
{
	int i;
	for (i = 0; i < field_count; i++)
		if (fields[i].win == win && fields[i].no == no)
			return &fields[i];
	return NULL;
}

static int is_numeric(struct field *fd)
{
	return fd != NULL && fd->type == '9' && (fd->just == 'A' || fd->just == 'B' || fd->just == 'C');
}

/* Field number plus its definition (4103 length, 4105 type, 4106 justification, 4107 display). */
static struct field *set_field(int win, int no)
{
	struct field *fd = find_field(win, no);
	pnum(4100, 3, no);
	if (fd != NULL) {
		pnum(4103, 2, fd->size);
		P[4105] = fd->type;
		P[4106] = fd->just;
		P[4107] = fd->disp;
		P[4109] = is_numeric(fd) ? '2' : ' ';
	} else
		pset(4103, 5, "00000");
	P[4108] = ' ';
	P[4110] = ' ';
	pset(4111, 2, "00");
	return fd;
}

/* ---- dates ---- */

static char *format_date(char *out)
{
	switch (db_format) {
	case 'A':
		sprintf(out, "%02d/%02d/%04d", month, day, year);
		break;
	case 'C':
		sprintf(out, "%04d/%02d/%02d", year, month, day);
		break;
	default:
		sprintf(out, "%02d/%02d/%04d", day, month, year);
	}
	return out;
}

static int parse_date(const char *s)
{
	static const int days[12] = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
	int a, b, c, d, m, y;
	if (sscanf(s, "%d%*[/.-]%d%*[/.-]%d", &a, &b, &c) != 3)
		return 0;
	if (db_format == 'A') {
		m = a; d = b; y = c;
	} else if (db_format == 'C') {
		y = a; m = b; d = c;
	} else {
		d = a; m = b; y = c;
	}
	if (y < 1900 || y > 9999 || m < 1 || m > 12 || d < 1 || d > days[m - 1]
		|| (m == 2 && d == 29 && (y % 4 != 0 || (y % 100 == 0 && y % 400 != 0))))
		return 0;
	year = y; month = m; day = d;
	return 1;
}

/* ---- callbacks ---- */

/* O: system, login, dates, printer, system parameters, language; the first one hands the
 * front end its base language. */
static void do_open(void)
{
	char date[11];
	static const unsigned char eur_rate[10] = { 0, 0, 0, 0, 1, 0, 0, 0, 0, 0x0f };

	clear_screen_area();
	pset(SCREEN_AREA, 2, sys);
	pset(70, 2, "");
	pset(72, 3, db);
	pset(75, 1, "A");
	pset(106, 30, db_name);
	pset(136, 21, db_name);
	pset(330, 9, "2.,   5:2");
	pset(350, 5, "N0101");
	/* No printer of its own: a blank name makes the front end use the default printer. */
	pset(1495, 5, "");
	pset(1674, 25, "");
	P[2270] = db_format;
	pset(2271, 10, format_date(date));
	sprintf(date, "%04d%02d01", year, month);
	pset(2281, 8, date);
	sprintf(date, "%04d1231", year);
	pset(2289, 8, date);
	sprintf(date, "%04d/%03d", year, month);
	pset(2297, 8, date);
	pset(2321, 3, "012");
	memcpy(P + 2324, eur_rate, sizeof eur_rate);
	pset(3294, 2, "C");
	pset(3326, 2, "F");
	pset(3382, 2, "P");
	pset(3520, 2, "G");
	P[4110] = ' ';
	dset("");
	D[158] = '.';
	D[159] = ',';
	call("O");
}

static void do_template(const char *id)
{
	char name[8];
	clear_screen_area();
	pset(SCREEN_AREA, 6, id);
	call("T");
	snprintf(name, sizeof name, "%s%s", sys, id);
	load_fields(name);
}

static char do_accept(int win, int no, const char *initial)
{
	struct field *fd;
	long v;
	clear_screen_area();
	fd = set_field(win, no);
	pset(4118, 2, "00");
	dset(initial);
	if (is_numeric(fd))
		amount_to_area(parse_amount(initial, &v) ? v : 0, D + AMOUNT_AREA);
	call("A");
	dtext(TEXT_SIZE);
	return status();
}

static void do_display(int win, int no, const char *text)
{
	struct field *fd;
	long v;
	clear_screen_area();
	fd = set_field(win, no);
	dset(text);
	if (is_numeric(fd))
		amount_to_area(parse_amount(text, &v) ? v : 0, D + AMOUNT_AREA);
	call("D");
}

/* D on field 0: the text goes to the status bar. */
static void status_text(const char *text)
{
	do_display(0, 0, text);
}

static char do_message(int no)
{
	clear_screen_area();
	pnum(4100, 3, 0);
	pnum(4103, 4, no);
	P[4115] = 'S';
	call("M");
	return status();
}

/* R: the text of a message, without its indicators. */
static char *read_message(int no)
{
	clear_screen_area();
	pnum(4103, 4, no);
	P[4115] = 'S';
	dset("");
	call("R");
	return dtext(DATA_SIZE);
}

static char do_select(const char *code)
{
	clear_screen_area();
	pset(SCREEN_AREA, 2, code);
	call("S");
	return status();
}

static void window_call(const char *action, int win, const char *text)
{
	clear_screen_area();
	pnum(4101, 2, win);
	dset(text);
	call(action);
}

static void window_display(int win, int no, int line, const char *text, int highlight)
{
	clear_screen_area();
	pnum(4101, 2, win);
	pnum(4103, 3, no);
	pnum(4106, 2, line);
	P[4115] = highlight ? 'Y' : ' ';
	dset(text);
	call("DW");
}

static void scroll_bar(int win, long pointer, long last)
{
	clear_screen_area();
	pnum(4101, 2, win);
	pnum(4103, 6, pointer);
	pnum(4109, 6, last);
	P[4118] = 'Y';
	call("SW");
}

/* FW: waits for a key in the active window; returns the window status byte. */
static unsigned char window_key(int win)
{
	clear_screen_area();
	pnum(4101, 2, win);
	pnum(4103, 3, 0);
	dset("");
	call("FW");
	return (unsigned char)P[SCREEN_AREA];
}

/* ---- report lines, shared by the report view and the Windows print ---- */

static void add_line(const char *fmt, const char *a, const char *b, const char *c)
{
	char buf[DATA_SIZE + 1];
	if (line_count >= MAX_LINES)
		return;
	snprintf(buf, sizeof buf, fmt, a, b, c);
	lines[line_count++] = strdup(buf);
}

/* Entries by account with account totals and a ledger total; each page starts with a
 * heading and "/" marks a page break. */
static int page_lines, on_page;

static void report_line(const char *fmt, const char *a, const char *b, const char *c)
{
	char date[11];
	if (on_page == 0) {
		add_line("Ledger report %-20s database %-3s  date %s", db_name, db, format_date(date));
		add_line("%-8s%-42s%18s", "Account", "Description", "Amount");
		on_page = 2;
	}
	add_line(fmt, a, b, c);
	if (++on_page >= page_lines - 1) {
		add_line("/", "", "", "");
		on_page = 0;
	}
}

static void build_report(int page_length)
{
	char amount[32];
	long sum, grand = 0;
	int i, a, count;

	while (line_count > 0)
		free(lines[--line_count]);
	page_lines = page_length;
	on_page = 0;
	for (a = 0; a < account_count; a++) {
		sum = 0;
		count = 0;
		for (i = 0; i < entry_count; i++) {
			if (strcmp(entries[i].code, accounts[a].code) != 0)
				continue;
			report_line("%-8s%-42s%18s", entries[i].code, entries[i].text, format_amount(entries[i].amount, amount));
			sum += entries[i].amount;
			count++;
		}
		if (count > 0) {
			report_line("%-8s%-42s%18s", "", accounts[a].name, format_amount(sum, amount));
			grand += sum;
		}
	}
	report_line("%-50s%18s%s", "Ledger total", format_amount(grand, amount), "");
}

/* VR records: (1,1) page length, one record per line, "/" page breaks, (0,0) the printer. */
static int report_lines = 20;

static void view_report(void)
{
	char printer[26], length[8];
	long line = 2;
	int i;

	build_report(report_lines);
	clear_screen_area();
	pnum(4100, 9, 1);
	P[4109] = '1';
	snprintf(length, sizeof length, "/%d", report_lines);
	dset(length);
	call("VR");
	for (i = 0; i < line_count && status() != '!'; i++) {
		clear_screen_area();
		pnum(4100, 9, line++);
		P[4109] = '1';
		dset(lines[i]);
		call("VR");
	}
	if (status() == '!') {
		do_message(1014);
		return;
	}
	clear_screen_area();
	pnum(4100, 9, 0);
	P[4109] = '0';
	dset(pget(1674, 25, printer));
	call("VR");
}

/* WP records: (1,1) lines per page, the lines from line 3 (the page-length record uses up
 * line 2 as well), "/" page breaks, (0,0) the printer name, which opens the print dialog. */
static void windows_print(void)
{
	char printer[26];
	long line = 3;
	int i;

	build_report(60);
	clear_screen_area();
	pnum(4100, 9, 1);
	P[4109] = '1';
	dset("60");
	call("WP");
	for (i = 0; i < line_count; i++) {
		clear_screen_area();
		pnum(4100, 9, line++);
		P[4109] = '1';
		dset(lines[i]);
		call("WP");
	}
	clear_screen_area();
	pnum(4100, 9, 0);
	P[4109] = '0';
	dset(pget(1674, 25, printer));
	call("WP");
}

/* ---- function screens ---- */

typedef int (*action_fn)(const char *code);

/* Accepts the action field (80) until the user leaves the function: Main or Esc goes back
 * to the menu, Exit ends the session, another function code switches to it. */
static int action_loop(action_fn on_action)
{
	char code[DATA_SIZE + 1];
	char st;
	int r;

	for (;;) {
		if (stop_requested)
			return R_EXIT;
		st = do_accept(0, 80, "");
		snprintf(code, sizeof code, "%s", val);
		upper(code);
		if (st == '!' || (code[0] == main_key && code[1] == 0))
			return R_MENU;
		/* &: the View action (101) queries from the action field; the screen handles it. */
		if (st == '&')
			snprintf(code, sizeof code, "&");
		if (code[0] == exit_key && code[1] == 0)
			return R_EXIT;
		if (code[0] == 0)
			continue;
		st = st == '&' ? 'S' : do_select(code);
		if (st == 'R') {
			memcpy(pending_sel, D, 19);
			return R_SWITCH;
		}
		if (st == 'S') {
			r = on_action != NULL ? on_action(code) : -1;
			if (r >= 0)
				return r;
			continue;
		}
		do_message(6);
	}
}

/* Standard query pop-up (window 2 of the screen) over the accounts: the list follows the
 * keys of the pop-up; returns the chosen code in out, or "" when cancelled. */
static int query_depth = 8;

static int search_accounts(char mode, const char *criteria, int *found)
{
	char name[31];
	int i, n = 0;
	for (i = 0; i < account_count; i++) {
		snprintf(name, sizeof name, "%s", accounts[i].name);
		upper(name);
		if (mode == 'L' ? strstr(name, criteria) != NULL
			: strncasecmp(accounts[i].code, criteria, strlen(criteria)) == 0)
			found[n++] = i;
	}
	return n;
}

static void show_query(const int *found, int n, int top, int sel)
{
	char row[48];
	int i;
	for (i = 0; i < query_depth; i++) {
		int idx = top + i;
		if (idx < n)
			snprintf(row, sizeof row, "%-8s%-30s", accounts[found[idx]].code, accounts[found[idx]].name);
		else
			row[0] = 0;
		window_display(2, 1, i + 2, row, idx == sel && idx < n);
	}
	scroll_bar(2, n > 0 ? top + 1 : 0, n);
}

static void query_popup(const char *initial, char *out)
{
	int found[MAX_ACCOUNTS];
	char criteria[DATA_SIZE + 1], mode = 'K';
	int n, top = 0, sel = 0, done = 0;
	unsigned char key;

	snprintf(criteria, sizeof criteria, "%s", initial);
	upper(criteria);
	out[0] = 0;
	clear_screen_area();
	pnum(4101, 2, 2);
	pnum(4113, 2, query_depth);
	P[4128] = 'Y';
	dset("Account query");
	call("OW");
	clear_screen_area();
	pnum(4101, 2, 2);
	pnum(4106, 2, 0);
	call("WW");
	window_display(2, 1, 1, "Code    Name", 0);
	n = search_accounts(mode, criteria, found);
	show_query(found, n, top, sel);
	if (n == 0)
		window_call("BW", 2, read_message(1017));
	while (!done && !stop_requested) {
		key = window_key(2);
		switch (key) {
		case 0x00:
			sel = sel < n - 1 ? sel + 1 : sel;
			break;
		case 0xff:
			sel = sel > 0 ? sel - 1 : 0;
			break;
		case 'N':
			sel = n > 0 ? n - 1 : 0;
			break;
		case 'O':
			sel = 0;
			break;
		case 'S':
			sel = (int)pint(4103, 6) - 1;
			break;
		case ' ':
			if (n > 0)
				snprintf(out, 7, "%s", accounts[found[sel]].code);
			done = 1;
			break;
		case '!':
			done = 1;
			break;
		case '=':
		case '&':
			window_call("AW", 2, "");
			if (D[0] == '!') {
				done = 1;
				break;
			}
			if (D[0] == ' ' && n > 0) {
				snprintf(out, 7, "%s", accounts[found[sel]].code);
				done = 1;
				break;
			}
			if (D[0] == 'K' || D[0] == 'L') {
				mode = D[0];
				D[0] = ' ';
				snprintf(criteria, sizeof criteria, "%s", dtext(DATA_SIZE));
				upper(criteria);
			}
			n = search_accounts(mode, criteria, found);
			top = sel = 0;
			if (n == 0)
				window_call("BW", 2, read_message(1017));
			break;
		default:
			if (key == (unsigned char)page_down)
				sel = sel + query_depth < n ? sel + query_depth : (n > 0 ? n - 1 : 0);
			else if (key == (unsigned char)page_up)
				sel = sel > query_depth ? sel - query_depth : 0;
		}
		if (sel < 0 || sel >= n)
			sel = n > 0 ? (sel < 0 ? 0 : n - 1) : 0;
		if (sel < top)
			top = sel;
		if (sel >= top + query_depth)
			top = sel - query_depth + 1;
		if (!done)
			show_query(found, n, top, sel);
	}
	window_call("XW", 2, "");
}

/* Data entry (SS DE) and journal entry (FN JE): account 1, description 2, amount 3, entries
 * shown in 4, debit/credit 5 for the journal. */
static int journal;

static void show_entries(void)
{
	char text[80], amount[32];
	long sum = 0;
	int i;
	for (i = 0; i < entry_count; i++)
		sum += entries[i].amount;
	snprintf(text, sizeof text, "%d entries, balance %s", entry_count, format_amount(sum, amount));
	do_display(0, 4, text);
}

static void show_entry(int i)
{
	char amount[32];
	if (i < 0 || i >= entry_count)
		return;
	do_display(0, 1, entries[i].code);
	do_display(0, 2, entries[i].text);
	do_display(0, 3, format_amount(entries[i].amount, amount));
	if (journal)
		do_display(0, 5, entries[i].amount < 0 ? "C" : "D");
}

static void enter_entry(int amend)
{
	char values[6][DATA_SIZE + 1];
	int list[4] = { 1, 2, 3, 5 };
	int n = journal ? 4 : 3, i = 0, f;
	struct entry *e = amend ? &entries[current_entry] : NULL;
	struct account *acc;
	char st, amount[32];
	long v;

	memset(values, 0, sizeof values);
	if (e != NULL) {
		snprintf(values[1], sizeof values[1], "%s", e->code);
		snprintf(values[2], sizeof values[2], "%s", e->text);
		snprintf(values[3], sizeof values[3], "%s", format_amount(journal ? labs(e->amount) : e->amount, amount));
		snprintf(values[5], sizeof values[5], "%s", e->amount < 0 ? "C" : "D");
	} else
		snprintf(values[5], sizeof values[5], "D");
	/* C: the input fields 1 to 3 (the journal's 5 gets its value from the accept). */
	clear_screen_area();
	pnum(4100, 3, 1);
	pnum(4103, 3, 3);
	pset(4111, 4, "0000");
	call("C");
	while (i < n) {
		if (stop_requested)
			return;
		f = list[i];
		st = do_accept(0, f, values[f]);
		if (st == '!') {
			do_message(1008);
			return;
		}
		if (st == 'B') {
			i = i > 0 ? i - 1 : 0;
			continue;
		}
		if (st == '&') {
			if (f == 1)
				query_popup(D[80] != ' ' ? dtext(TEXT_SIZE) : "", values[1]);
			continue;
		}
		if (st == '.' || st == '=' || st == ':') {
			/* '.' and '=' copy this field of the last entry; ':' this field and the ones after
			 * it, which are shown and taken as entered. */
			int j, to = st == ':' ? n : i + 1;
			for (j = i; j < to && entry_count > 0; j++) {
				struct entry *last = &entries[entry_count - 1];
				f = list[j];
				if (f == 1)
					snprintf(values[1], sizeof values[1], "%s", last->code);
				else if (f == 2)
					snprintf(values[2], sizeof values[2], "%s", last->text);
				else if (f == 3)
					format_amount(journal ? labs(last->amount) : last->amount, values[3]);
				else if (f == 5)
					snprintf(values[5], sizeof values[5], "%s", last->amount < 0 ? "C" : "D");
				if (st == ':')
					do_display(0, f, values[f]);
			}
			if (st == ':' && entry_count > 0)
				i = n;
			continue;
		}
		snprintf(values[f], sizeof values[f], "%s", val);
		if (f == 1) {
			upper(values[1]);
			if ((acc = find_account(values[1])) == NULL) {
				do_message(1004);
				continue;
			}
			if (values[2][0] == 0)
				snprintf(values[2], sizeof values[2], "%s", acc->name);
		} else if (f == 3) {
			if (!parse_amount(values[3], &v) && (values[3][0] != 0 || !area_to_amount(D + AMOUNT_AREA, &v))) {
				do_message(1018);
				continue;
			}
			format_amount(v, values[3]);
		} else if (f == 5) {
			upper(values[5]);
			if (strcmp(values[5], "D") != 0 && strcmp(values[5], "C") != 0) {
				do_message(1015);
				continue;
			}
		}
		i++;
	}
	if (do_message(1002) != yes_key) {
		do_message(1003);
		return;
	}
	parse_amount(values[3], &v);
	if (journal && values[5][0] == 'C')
		v = -v;
	/* F formats the amount the way the screen shows it. */
	clear_screen_area();
	set_field(0, 3);
	dset("");
	amount_to_area(v, D + AMOUNT_AREA);
	call("F");
	do_display(0, 3, dtext(TEXT_SIZE)[0] != 0 ? val : format_amount(v, amount));
	if (e == NULL && entry_count < MAX_ENTRIES) {
		current_entry = entry_count++;
		e = &entries[current_entry];
	}
	if (e != NULL) {
		snprintf(e->code, sizeof e->code, "%s", values[1]);
		snprintf(e->text, sizeof e->text, "%s", values[2]);
		e->amount = v;
		save_entries();
	}
	show_entries();
	do_message(1001);
}

static int entry_action(const char *code)
{
	char text[DATA_SIZE + 1], amount[32];
	int i;

	switch (code[0]) {
	case 'C':
		enter_entry(0);
		break;
	case 'A':
		if (entry_count == 0)
			do_message(1007);
		else
			enter_entry(1);
		break;
	case 'N':
		if (entry_count == 0)
			do_message(1007);
		else {
			current_entry = (current_entry + 1) % entry_count;
			show_entry(current_entry);
		}
		break;
	case 'E':
		if (entry_count == 0)
			do_message(1007);
		else {
			struct entry *e = &entries[current_entry];
			snprintf(text, sizeof text, "I3  Entry %d of %d: %s %s %s", current_entry + 1, entry_count,
				e->code, e->text, format_amount(e->amount, amount));
			dset(text);
			clear_screen_area();
			call("V");
		}
		break;
	case 'D':
		if (entry_count == 0)
			do_message(1007);
		else if (do_message(1005) == yes_key) {
			for (i = current_entry; i < entry_count - 1; i++)
				entries[i] = entries[i + 1];
			entry_count--;
			current_entry = current_entry >= entry_count ? 0 : current_entry;
			save_entries();
			show_entries();
			do_message(1006);
			if (entry_count == 0) {
				/* U: nothing is left to delete, so the action leaves the action menu. */
				clear_screen_area();
				pset(SCREEN_AREA, 2, "D");
				call("U");
			} else
				show_entry(current_entry);
		}
		break;
	}
	return -1;
}

static int entry_screen(const char *id)
{
	do_template(id);
	/* E and Z: the screen's own template as the secondary one, and back. */
	clear_screen_area();
	pset(SCREEN_AREA, 6, id);
	call("E");
	clear_screen_area();
	call("Z");
	/* P: the definition of the ledger field, which makes it adjustable; it is alone in its
	 * group, so the accepts of the other groups leave it as it is. */
	clear_screen_area();
	pnum(4100, 3, 4);
	pset(4111, 2, "00");
	call("P");
	if (journal) {
		/* Q: the account query may also look up by name. */
		clear_screen_area();
		pset(4100, 12, "001YL00106  ");
		dset("");
		call("Q");
	}
	show_entries();
	current_entry = entry_count > 0 ? entry_count - 1 : 0;
	enter_entry(0);
	return action_loop(entry_action);
}

/* FN LQ: balance of an account chosen through the query pop-up. */
static void show_balance(const char *code, struct account *acc)
{
	char text[80], amount[32];
	long sum = 0;
	int i, count = 0;

	for (i = 0; i < entry_count; i++)
		if (strcmp(entries[i].code, code) == 0) {
			sum += entries[i].amount;
			count++;
		}
	do_display(0, 1, code);
	do_display(0, 2, acc->name);
	do_display(0, 3, format_amount(sum, amount));
	snprintf(text, sizeof text, "%d entries", count);
	do_display(0, 4, text);
}

static void ledger_query(void)
{
	char code[DATA_SIZE + 1] = "";
	struct account *acc;
	char st;

	for (;;) {
		if (stop_requested)
			return;
		st = do_accept(0, 1, code);
		if (st == '!')
			return;
		if (st == '&') {
			query_popup(D[80] != ' ' ? dtext(TEXT_SIZE) : "", code);
			continue;
		}
		snprintf(code, sizeof code, "%s", val);
		upper(code);
		if ((acc = find_account(code)) != NULL)
			break;
		do_message(1004);
	}
	show_balance(code, acc);
}

static int query_action(const char *code)
{
	char chosen[DATA_SIZE + 1];
	struct account *acc;

	if (code[0] == 'Q')
		ledger_query();
	else if (code[0] == '&') {
		/* View: the account query from the action field, then the balance of the one chosen. */
		query_popup("", chosen);
		if ((acc = find_account(chosen)) != NULL)
			show_balance(chosen, acc);
	}
	return -1;
}

static int query_screen(const char *id)
{
	do_template(id);
	clear_screen_area();
	pset(4100, 12, "001YL00106  ");
	dset("");
	call("Q");
	ledger_query();
	return action_loop(query_action);
}

/* SS RP: the ledger report in the report view; the view's own actions (find, page) need
 * nothing from here, print sends it to the Windows print, clear starts the screen anew. */
static int report_action(const char *code)
{
	char key[3];
	if (strcmp(code, pget(3382, 2, key)) == 0)
		windows_print();
	else if (strcmp(code, pget(3294, 2, key)) == 0) {
		do_template("RP01");
		status_text(read_message(1019));
	} else if (code[0] == 'R')
		view_report();
	return -1;
}

/* SS RP: the page length is accepted first (10 to 66 lines), then the report is viewed. */
static int report_screen(const char *id)
{
	char text[80];
	char st;
	do_template(id);
	snprintf(text, sizeof text, "%s (%s)", db_name, db);
	do_display(0, 1, text);
	snprintf(text, sizeof text, "%d", report_lines);
	while ((st = do_accept(0, 2, text)) != '!') {
		if (st == 'B')
			continue;
		snprintf(text, sizeof text, "%s", val);
		if (atoi(text) >= 10 && atoi(text) <= 66) {
			report_lines = atoi(text);
			view_report();
			break;
		}
		do_message(1022);
	}
	return action_loop(report_action);
}

/* SS PR: the ledger report straight to the Windows print. */
static int print_action(const char *code)
{
	if (code[0] == 'P')
		windows_print();
	return -1;
}

static int print_screen(const char *id)
{
	char printer[26];
	do_template(id);
	do_display(0, 1, pget(1674, 25, printer)[0] != 0 ? printer : "Default printer");
	windows_print();
	return action_loop(print_action);
}

/* SS WN: an overlay window (window 1 of the screen) and the window calls around it. */
static void overlay_window(void)
{
	char name[DATA_SIZE + 1], text[DATA_SIZE + 1];
	char st;

	clear_screen_area();
	pnum(4101, 2, 1);
	pnum(4106, 2, 1);
	pnum(4110, 3, 0);
	pnum(4113, 2, 0);
	dset("Greeting");
	call("OW");
	window_call("EW", 1, "Greeting window");
	clear_screen_area();
	pnum(4101, 2, 1);
	call("WW");
	window_display(1, 2, 0, read_message(1020), 0);
	st = do_accept(1, 1, "");
	if (st == '!') {
		window_call("XW", 1, "");
		do_message(1008);
		return;
	}
	snprintf(name, sizeof name, "%s", val);
	snprintf(text, sizeof text, "Hello, %s", name[0] ? name : "stranger");
	window_display(1, 2, 0, text, 1);
	window_call("HW", 1, "");
	scroll_bar(1, 1, 1);
	/* TW: requests go to the main screen for a while, CW: the main screen and back. */
	clear_screen_area();
	pnum(4101, 2, 0);
	P[4122] = 'Y';
	call("TW");
	do_display(0, 1, name);
	do_display(0, 2, text);
	clear_screen_area();
	pnum(4101, 2, 0);
	call("TW");
	window_call("CW", 0, "");
	window_call("CW", 1, "");
	window_call("PW", 1, "");
	window_call("RW", 1, "");
	do_accept(1, 1, name);
	window_call("AW", 1, "");
	window_call("XW", 1, "");
}

static int overlay_action(const char *code)
{
	if (code[0] == 'W')
		overlay_window();
	return -1;
}

static int overlay_screen(const char *id)
{
	do_template(id);
	overlay_window();
	return action_loop(overlay_action);
}

/* SS CW: the ledger entries in a child window with scroll bars (window 2, 8 rows). */
#define CHILD_ROWS 8

static void child_row(int row, int index)
{
	char text[DATA_SIZE + 1], amount[32];
	if (index < entry_count)
		snprintf(text, sizeof text, "%4d %-8s%-40s%14s", index + 1, entries[index].code,
			entries[index].text, format_amount(entries[index].amount, amount));
	else
		text[0] = 0;
	window_display(2, row + 1, 0, text, 0);
}

static void scroll_child(int down)
{
	clear_screen_area();
	P[4100] = down ? 'D' : ' ';
	P[4101] = 'W';
	pnum(4102, 2, 1);
	pnum(4104, 2, 1);
	pnum(4106, 3, 70);
	pnum(4111, 2, CHILD_ROWS);
	pnum(4113, 2, 1);
	call("1");
}

static void child_window(void)
{
	int top = 0, last, i, old, done = 0;
	unsigned char key;

	clear_screen_area();
	pnum(4101, 2, 2);
	P[4118] = 'Y';
	P[4119] = 'Y';
	dset("Ledger entries");
	call("OW");
	for (i = 0; i < CHILD_ROWS; i++)
		child_row(i, i);
	while (!done && !stop_requested) {
		last = entry_count > CHILD_ROWS ? entry_count - CHILD_ROWS : 0;
		scroll_bar(2, top + 1, entry_count);
		key = window_key(2);
		old = top;
		switch (key) {
		case 0x00:
			top = top < last ? top + 1 : top;
			break;
		case 0xff:
			top = top > 0 ? top - 1 : 0;
			break;
		case 'N':
			top = last;
			break;
		case 'O':
			top = 0;
			break;
		case 'S':
			top = (int)pint(4103, 6) - 1;
			break;
		case ' ':
		case '!':
		case 'w':
			done = 1;
			break;
		default:
			if (key == (unsigned char)page_down)
				top += CHILD_ROWS;
			else if (key == (unsigned char)page_up)
				top -= CHILD_ROWS;
		}
		top = top < 0 ? 0 : (top > last ? last : top);
		if (top == old + 1) {
			scroll_child(0);
			child_row(CHILD_ROWS - 1, top + CHILD_ROWS - 1);
		} else if (top == old - 1) {
			scroll_child(1);
			child_row(0, top);
		} else if (top != old)
			for (i = 0; i < CHILD_ROWS; i++)
				child_row(i, top + i);
	}
	window_call("XW", 2, "");
}

static int child_action(const char *code)
{
	if (code[0] == 'S')
		child_window();
	return -1;
}

static int child_screen(const char *id)
{
	do_template(id);
	child_window();
	return action_loop(child_action);
}

/* SS HM: a hold message (V) or keyboard hold message (Y) made of the icon, buttons and
 * text the user types; the answer is shown in field 4. */
static char hold_data[DATA_SIZE + 1];

static void show_hold(const char *action)
{
	char text[80];
	char st;
	dset(hold_data);
	clear_screen_area();
	call(action);
	st = status();
	if (st == '!')
		snprintf(text, sizeof text, "Answer: Escape");
	else
		snprintf(text, sizeof text, "Answer: %c", st);
	do_display(0, 4, text);
}

static int enter_hold(void)
{
	char values[4][DATA_SIZE + 1] = { "", "W", "12", "" };
	int f = 1;
	char st;

	while (f <= 3) {
		if (stop_requested)
			return 0;
		st = do_accept(0, f, values[f]);
		if (st == '!')
			return 0;
		if (st == 'B') {
			f = f > 1 ? f - 1 : 1;
			continue;
		}
		snprintf(values[f], sizeof values[f], "%s", val);
		if (f == 3 && values[3][0] == 0) {
			do_message(1010);
			continue;
		}
		f++;
	}
	upper(values[1]);
	snprintf(hold_data, sizeof hold_data, "%-1.1s%-3.3s%s", values[1], values[2][0] ? values[2] : "3", values[3]);
	return 1;
}

static int hold_action(const char *code)
{
	if (code[0] == 'H' && enter_hold())
		show_hold("V");
	else if (code[0] == 'K' && hold_data[0] != 0)
		show_hold("Y");
	return -1;
}

static int hold_screen(const char *id)
{
	do_template(id);
	hold_data[0] = 0;
	if (enter_hold())
		show_hold("V");
	return action_loop(hold_action);
}

/* SS OB: an operator button bar (2), one button (4) per macro of the macro file, each
 * running its macro when clicked; U removes the bar (3). */
static void button_bar(void)
{
	char line[256], name[64], text[DATA_SIZE + 1];
	FILE *f = fopen("STANDARD.MDF", "r");
	int count = 0;

	if (f == NULL)
		f = fopen("SSISSUE.MDF", "r");
	clear_screen_area();
	dset("");
	call("2");
	while (f != NULL && fgets(line, sizeof line, f) != NULL) {
		char *end = strchr(line, ']');
		if (line[0] != '[' || end == NULL || strstr(end, "=") == NULL)
			continue;
		snprintf(name, sizeof name, "%.*s", (int)(end - line - 1), line + 1);
		snprintf(text, sizeof text, "%-20.20sRun %s", name, name);
		clear_screen_area();
		dset(text);
		call("4");
		count++;
	}
	if (f != NULL)
		fclose(f);
	snprintf(text, sizeof text, "%d buttons", count);
	do_display(0, 1, text);
}

static int button_action(const char *code)
{
	if (code[0] == 'B')
		button_bar();
	else if (code[0] == 'U') {
		clear_screen_area();
		dset("");
		call("3");
		do_display(0, 1, "No buttons");
	}
	return -1;
}

static int button_screen(const char *id)
{
	do_template(id);
	button_bar();
	return action_loop(button_action);
}

/* SS RX: runs the program the user names (.exe or .bat, found from the install folder),
 * waiting for it unless asked not to. */
static void external_program(void)
{
	char values[4][DATA_SIZE + 1] = { "", "standin/ssrx.bat", "", "Y" };
	char data[DATA_SIZE + 1], *dot;
	int f = 1;
	size_t n;
	char st;

	while (f <= 3) {
		if (stop_requested)
			return;
		st = do_accept(0, f, values[f]);
		if (st == '!')
			return;
		if (st == 'B') {
			f = f > 1 ? f - 1 : 1;
			continue;
		}
		snprintf(values[f], sizeof values[f], "%s", val);
		if (f == 1) {
			/* The front end takes the name up to the first '.' plus 3, and 119
			 * characters of arguments after it. */
			n = strlen(values[1]);
			dot = strchr(values[1], '.');
			if (n < 5 || n > 38 || dot != values[1] + n - 4
				|| (strcasecmp(dot, ".exe") != 0 && strcasecmp(dot, ".bat") != 0)
				|| access(values[1], X_OK) != 0) {
				do_message(1009);
				continue;
			}
		}
		f++;
	}
	upper(values[3]);
	snprintf(data, sizeof data, "%s%s %-119.119s", values[3][0] == 'N' ? "09" : "01", values[1], values[2]);
	dset(data);
	clear_screen_area();
	call("RX");
	do_message(values[3][0] == 'N' ? 1016 : 1011);
}

static int program_action(const char *code)
{
	if (code[0] == 'G')
		external_program();
	return -1;
}

static int program_screen(const char *id)
{
	do_template(id);
	external_program();
	return action_loop(program_action);
}

/* SS NL: a screen that runs without a login (NL first, which opens the screen tab when
 * there is none). */
static int nologin_screen(const char *id)
{
	clear_screen_area();
	dset("");
	call("NL");
	do_template(id);
	do_display(0, 1, read_message(1021));
	return action_loop(NULL);
}

/* SS RU: resolution codes; F5 on the account (field 3) opens the account query, on a macro
 * (field 4 or 5) the front end's own macro list. */
static int resolution_screen(const char *id)
{
	char values[6][DATA_SIZE + 1];
	int f = 1;
	char st;

	memset(values, 0, sizeof values);
	do_template(id);
	while (f <= 5) {
		if (stop_requested)
			return R_EXIT;
		st = do_accept(0, f, values[f]);
		if (st == '!')
			return R_MENU;
		if (st == 'B') {
			f = f > 1 ? f - 1 : 1;
			continue;
		}
		if (st == '&') {
			if (f == 3)
				query_popup(D[80] != ' ' ? dtext(TEXT_SIZE) : "", values[3]);
			continue;
		}
		snprintf(values[f], sizeof values[f], "%s", val);
		f++;
	}
	do_message(1023);
	return action_loop(NULL);
}

/* ---- menu-level selections ---- */

/* SS CD: database login in window 1 of the menu (field 12), then the open with its data. */
static int change_database(void)
{
	char code[DATA_SIZE + 1];
	char st;

	clear_screen_area();
	pnum(4101, 2, 1);
	pnum(4106, 2, 1);
	dset("Change database");
	call("OW");
	window_call("EW", 1, "Change database");
	for (;;) {
		if (stop_requested)
			return R_EXIT;
		st = do_accept(1, 12, db);
		if (st == '!') {
			window_call("XW", 1, "");
			return R_MENU;
		}
		snprintf(code, sizeof code, "%s", val);
		upper(code);
		if (code[0] != 0 && strlen(code) <= 3 && find_database(code))
			break;
		do_message(1012);
	}
	window_call("XW", 1, "");
	do_open();
	return R_MENU;
}

/* SS LD: the logon date screen (SG01): version, usage and serial number, then the date. */
static int logon_date(void)
{
	char date[11];
	char st;

	do_template("SG01");
	do_display(0, 18, "Version 4.4 (stand-in engine)");
	do_display(0, 19, "Registered usage: 5 operators");
	do_display(0, 20, "Serial No 440001");
	/* A date that is not valid gets the date screen again, message 68, and field 1. */
	st = do_accept(0, 1, format_date(date));
	while (st == ' ' && !parse_date(val)) {
		snprintf(date, sizeof date, "%s", val);
		do_template("SG01");
		do_message(68);
		st = do_accept(0, 1, date);
	}
	do_open();
	return R_MENU;
}

struct scenario { const char *name; int (*run)(const char *id); int journal; };

static const struct scenario scenarios[] = {
	{ "DATAENTRY", entry_screen, 0 },
	{ "JOURNALEN", entry_screen, 1 },
	{ "LEDGERQRY", query_screen, 0 },
	{ "REPORTING", report_screen, 0 },
	{ "WINPRINTS", print_screen, 0 },
	{ "OVERLAYWN", overlay_screen, 0 },
	{ "CHILDWIND", child_screen, 0 },
	{ "HOLDMESSG", hold_screen, 0 },
	{ "OPBUTTONS", button_screen, 0 },
	{ "EXTPROGRM", program_screen, 0 },
	{ "NOLOGINSC", nologin_screen, 0 },
	{ "RESOLUTNS", resolution_screen, 0 },
	{ NULL, NULL, 0 }
};

/* Selection values of the menu templates: template id [0..3], function type [7..8] and
 * what the engine runs [10..18]. */
static int run_selection(const char *sel)
{
	char id[5], kind[10];
	int i;

	snprintf(id, sizeof id, "%.4s", sel);
	snprintf(kind, sizeof kind, "%.9s", sel + 10);
	if (strcmp(kind + 2, "SYSTEMS") == 0) {
		/* Only a change of system opens again: an open also hands the front end the
		 * database, which the engine knows only after a database login. */
		if (strncmp(sys, kind, 2) != 0) {
			snprintf(sys, sizeof sys, "%.2s", kind);
			do_open();
		}
		return R_MENU;
	}
	if (strcmp(kind, "CHANGEDBS") == 0)
		return change_database();
	if (strcmp(kind, "LOGONDATE") == 0)
		return logon_date();
	for (i = 0; scenarios[i].name != NULL; i++)
		if (strcmp(kind, scenarios[i].name) == 0) {
			journal = scenarios[i].journal;
			return scenarios[i].run(id);
		}
	do_message(6);
	return R_MENU;
}

/* The menu: the function codes typed or chosen in the navigator reach field 80. */
static int menu(void)
{
	char code[DATA_SIZE + 1];

	do_template("MM01");
	for (;;) {
		if (stop_requested)
			return R_EXIT;
		do_accept(0, 80, "");
		snprintf(code, sizeof code, "%s", val);
		upper(code);
		if (code[0] == 0 || (code[0] == main_key && code[1] == 0))
			continue;
		if (code[0] == exit_key && code[1] == 0)
			return R_EXIT;
		if (do_select(code) == 'R') {
			memcpy(pending_sel, D, 19);
			return R_SWITCH;
		}
		do_message(6);
	}
}

/* Response keys of messages 56 (Yes, Main, Exit), 587 and 605 (page down, up). */
static void load_keys(void)
{
	char flags[6], text[MESSAGE_TEXT_MAX + 1];
	if (standin_message(56, flags, text) > 0 && strlen(text) > 53) {
		yes_key = text[0];
		main_key = text[52];
		exit_key = text[53];
	}
	if (standin_message(587, flags, text) > 0 && strlen(text) > 20)
		page_down = text[20];
	if (standin_message(605, flags, text) > 0 && strlen(text) > 20)
		page_up = text[20];
}

int SetCallback(callback_t cb)
{
	callback = cb;
	return 0;
}

int StartSunSystems(const char *voucher, int isClient)
{
	time_t now = time(NULL);
	struct tm *t = localtime(&now);
	int r = R_MENU;

	(void)voucher;
	(void)isClient;
	if (callback == NULL)
		return 1;
	stop_requested = 0;
	memset(P, ' ', sizeof P);
	memset(D, ' ', sizeof D);
	year = t->tm_year + 1900;
	month = t->tm_mon + 1;
	day = t->tm_mday;
	db[0] = 0;
	db_name[0] = 0;
	snprintf(sys, sizeof sys, "SS");
	load_keys();
	load_accounts();
	load_entries();

	do_open();
	while (r != R_EXIT && !stop_requested)
		r = r == R_SWITCH ? run_selection(pending_sel) : menu();

	/* X: the session closes; returns when the front end's frame is gone. */
	clear_screen_area();
	dset("");
	call("X");
	while (line_count > 0)
		free(lines[--line_count]);
	return 0;
}

int StopSunSystems(void)
{
	stop_requested = 1;
	return 0;
}
