/* Stand-in for Windows' user32.dll on this machine: the one call the plug-in makes. The handle is
   the one that the stand-in desktop (Screen.cs) carries. */
void *GetDesktopWindow(void)
{
    return (void *)0x10010;
}
