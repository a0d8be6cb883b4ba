/* A stand-in for Windows' winmm.dll, for running off Windows: its PlaySound
   plays nothing; it tells on stderr what it was asked to play and answers
   whether that file can be read. */
#include <stdio.h>
#include <unistd.h>

int PlaySound(const char *sound, void *module, int flags)
{
    int readable = sound != NULL && access(sound, R_OK) == 0;
    fprintf(stderr, "PlaySound: %s, flags %d, %s\n", sound != NULL ? sound : "(none)", flags,
            readable ? "readable" : "not readable");
    return readable;
}
