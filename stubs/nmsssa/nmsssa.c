/*
 * Stands in for the native library "nmsssa" that src/TORRALOR/TorraLor.cs calls through DllImport.
 * Each handle keeps one value, a whole number, float or double (the caller's type code picks
 * which calls it makes), and does the set, get, add and sub asked of it. The "sp" calls work
 * the same. A handle is the address of its cell; 0 means it could not be made.
 */
#include <stdint.h>
#include <stdlib.h>

typedef union { int64_t n; float f; double d; } cell;

#define CELL(h) ((cell *)(intptr_t)(h))

int64_t ctsvar(int type)
{
	(void)type;
	return (int64_t)(intptr_t)calloc(1, sizeof(cell));
}

void rlsvar(int64_t h) { free(CELL(h)); }

int setnvl(int64_t h, int64_t value) { if (!h) return 0; CELL(h)->n = value; return 1; }
int64_t getnvl(int64_t h) { return h ? CELL(h)->n : 0; }
int nvlad(int64_t h, int64_t value) { if (!h) return 0; CELL(h)->n += value; return 1; }
int nvlsu(int64_t h, int64_t value) { if (!h) return 0; CELL(h)->n -= value; return 1; }

int setfvl(int64_t h, float value) { if (!h) return 0; CELL(h)->f = value; return 1; }
float getfvl(int64_t h) { return h ? CELL(h)->f : 0.0f; }
int fvlad(int64_t h, float value) { if (!h) return 0; CELL(h)->f += value; return 1; }
int fvlsu(int64_t h, float value) { if (!h) return 0; CELL(h)->f -= value; return 1; }

int setdvl(int64_t h, double value) { if (!h) return 0; CELL(h)->d = value; return 1; }
double getdvl(int64_t h) { return h ? CELL(h)->d : 0.0; }
int dvlad(int64_t h, double value) { if (!h) return 0; CELL(h)->d += value; return 1; }
int dvlsu(int64_t h, double value) { if (!h) return 0; CELL(h)->d -= value; return 1; }

int64_t ctsvarsp(int type) { return ctsvar(type); }
void rlsvarsp(int64_t h) { rlsvar(h); }
int setnvlsp(int64_t h, int64_t value) { return setnvl(h, value); }
int64_t getnvlsp(int64_t h) { return getnvl(h); }
int setfvlsp(int64_t h, float value) { return setfvl(h, value); }
float getfvlsp(int64_t h) { return getfvl(h); }
int setdvlsp(int64_t h, double value) { return setdvl(h, value); }
double getdvlsp(int64_t h) { return getdvl(h); }
