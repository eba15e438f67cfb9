/* Stand-in for the Windows C runtime (msvcrt.dll): _controlfp, the floating-point exception masks. */
#define _GNU_SOURCE
#include <fenv.h>

/* msvcrt's exception mask bits (_MCW_EM), each paired with this host's exception flag. */
static const struct { unsigned int em; int fe; } masks[] = {
    { 0x10, FE_INVALID }, { 0x08, FE_DIVBYZERO }, { 0x04, FE_OVERFLOW },
    { 0x02, FE_UNDERFLOW }, { 0x01, FE_INEXACT }
};

/* A set mask bit means the exception is masked (no trap). Sets the bits in mask from new_value
   and returns the resulting control word. */
unsigned int _controlfp(unsigned int new_value, unsigned int mask)
{
    unsigned int word = 0;
    int i;
    for (i = 0; i < 5; i++) {
        if (mask & masks[i].em) {
            if (new_value & masks[i].em)
                fedisableexcept(masks[i].fe);
            else
                feenableexcept(masks[i].fe);
        }
        if (!(fegetexcept() & masks[i].fe))
            word |= masks[i].em;
    }
    return word;
}
