/* Stand-in for the four Windows user32 calls of WELSAVEXConnectForm.RemoveMenuItems.
   Under Mono there is no Win32 system menu: each call does nothing and returns 0. */
int GetSystemMenu(int window, int revert) { return 0; }
int GetMenuItemCount(int menu) { return 0; }
int RemoveMenu(int menu, int position, int flags) { return 0; }
int DrawMenuBar(int window) { return 0; }
