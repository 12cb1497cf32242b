/*
 * Stand-in for the speech program's dicodll.dll, its native dictionary,
 * which can't be had here. It holds only text2phoneme, as PhonemeTrainer
 * (src/PhonemeTrainer.cs) calls it: each character of the text
 * becomes one line "c/PHONEME/F/DURATION/(POS,FREQ)", or two lines for a
 * letter that sounds as two phonemes (x), with F "0" on the first of them.
 * Plain English letter-to-sound rules, no word list; spaces and
 * punctuation are silence "_". The caller frees the result, so it is
 * allocated with malloc.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static const char *text;
static int length;

/* lower-case letter at k, 0 outside the text or for a non-letter */
static int letter(int k) {
	if (k < 0 || k >= length || !(isalpha((unsigned char)text[k]) || text[k] == '\''))
		return 0;
	return tolower((unsigned char)text[k]);
}

static int vowel(int c) {
	return c != 0 && strchr("aeiou", c) != NULL;
}

static int consonant(int c) {
	return c != 0 && c != '\'' && !vowel(c);
}

/* a vowel followed by one consonant and a word-final e, as in "cake" */
static int magicE(int i) {
	return consonant(letter(i + 1)) && letter(i + 2) == 'e' && !letter(i + 3);
}

/* another vowel stands before position i in its word */
static int vowelBefore(int i) {
	for (int k = i - 1; letter(k); k--)
		if (vowel(letter(k)) || (letter(k) == 'y' && letter(k - 1)))
			return 1;
	return 0;
}

/* the phoneme of the letter at i; *second is set for a two-part letter */
static const char *sound(int i, const char **second) {
	int c = letter(i), prev = letter(i - 1), next = letter(i + 1), next2 = letter(i + 2);
	int end = !next;

	*second = NULL;
	if (vowel(c) && vowel(prev) && c != 'u' && letter(i - 2) != 'q')
		return "_";	/* second vowel of ee, ea, ai, oa... */
	switch (c) {
	case 'a':
		if (next == 'i' || next == 'y' || magicE(i)) return "EI";
		if (next == 'u' || next == 'w' || (next == 'l' && next2 == 'l')) return "O";
		if (next == 'r') return "A";
		return "{";
	case 'e':
		if (next == 'e' || next == 'a') return "i";
		if (next == 'w') return "u";
		if (end) return vowelBefore(i) ? "_" : "i";
		if (magicE(i)) return "i";
		if (next == 'r' && !vowel(next2)) return "r=";
		return "E";
	case 'i':
		if ((next == 'g' && next2 == 'h') || magicE(i)) return "AI";
		if (next == 'r' && !vowel(next2)) return "r=";
		return "I";
	case 'o':
		if (next == 'o') return "u";
		if (next == 'u' || next == 'w') return "aU";
		if (next == 'i' || next == 'y') return "OI";
		if (next == 'a' || magicE(i) || end) return "@U";
		if (next == 'r') return "O";
		return "A";
	case 'u':
		if (prev == 'q') return "w";
		if (vowel(prev)) return "_";
		if (magicE(i)) return "u";
		if (next == 'r' && !vowel(next2)) return "r=";
		return "V";
	case 'y':
		if (!prev) return "j";
		if (vowel(prev)) return "_";
		return (end && !vowelBefore(i)) ? "AI" : "i";
	case 'w':
		if (vowel(prev)) return "_";
		return "w";
	case 'h':
		if (prev && strchr("cstpgw", prev)) return "_";
		return "h";
	case 'c':
		if (next == 'h') return "tS";
		if (next == 'k') return "_";
		if (next == 'e' || next == 'i' || next == 'y') return "s";
		return "k";
	case 'g':
		if (next == 'h' || (prev == 'n' && end)) return "_";
		if (next == 'e' || next == 'i' || next == 'y') return "dZ";
		return "g";
	case 'k':
		return (!prev && next == 'n') ? "_" : "k";
	case 'n':
		return (next == 'g' || next == 'k') ? "N" : "n";
	case 'p':
		return (next == 'h') ? "f" : "p";
	case 's':
		if (next == 'h') return "S";
		return (vowel(prev) && vowel(next)) ? "z" : "s";
	case 't':
		if (next == 'h') return prev ? "T" : "D";
		if (next == 'i' && next2 == 'o') return "S";
		return "t";
	case 'x':
		*second = "s";
		return "k";
	case 'q':
		return "k";
	case 'j':
		return "dZ";
	case 'b': return "b";
	case 'd': return "d";
	case 'f': return "f";
	case 'l': return "l";
	case 'm': return "m";
	case 'r': return "r";
	case 'v': return "v";
	case 'z': return "z";
	}
	return "_";	/* apostrophe */
}

static int vocalic(const char *phone) {
	return strchr("iAOuIE{VU@a", phone[0]) != NULL || strcmp(phone, "r=") == 0;
}

/* milliseconds, 42 to 126, by the kind of sound */
static int duration(const char *phone) {
	if (strcmp(phone, "_") == 0)
		return 42;
	if (vocalic(phone))
		return (strlen(phone) > 1 || strchr("iuAO", phone[0])) ? 114 : 90;
	return (strchr("ptkbdg", phone[0]) && phone[1] == 0) ? 54 : 66;
}

static int line(char *out, char c, const char *phone, int last, int ms, int pos, int freq) {
	return sprintf(out, "%c/%s/%d/%d/(%d,%d)\n", c, phone, last, ms, pos, freq);
}

char *text2phoneme(const char *words) {
	text = words ? words : "";
	length = (int)strlen(text);
	char *result = malloc((size_t)length * 64 + 1), *out = result;
	*out = 0;
	for (int i = 0; i < length; i++) {
		int c = letter(i);
		const char *second = NULL, *phone = c ? sound(i, &second) : "_";
		/* the pitch falls through the sentence, and rises on a word's first vowel */
		int freq = 170 - 80 * i / length;
		int pos = vocalic(phone) ? 50 : 10;
		if (vocalic(phone) && !vowelBefore(i))
			freq += 20;
		int ms = (!c && strchr(",;:.!?", text[i])) ? 126 : duration(phone);
		out += line(out, text[i], phone, second == NULL, ms, pos, freq);
		if (second != NULL)
			out += line(out, text[i], second, 1, duration(second), pos, freq);
	}
	return result;
}
