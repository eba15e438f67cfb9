/* Stand-in for Windows shell32.dll: ShellExecute opens a file or folder with xdg-open. */
#include <stdlib.h>
#include <unistd.h>
#include <sys/wait.h>

/* Returns a value above 32 on success, as ShellExecute does; 2 (file not found) when xdg-open
   could not be started or failed. The verb ("open", "explore") makes no difference here. */
int ShellExecute(int hwnd, const char *verb, const char *file, const char *params,
                      const char *dir, int show)
{
    pid_t pid;
    int status;
    if (file == NULL || *file == '\0')
        return 2;
    pid = fork();
    if (pid == 0) {
        if (dir != NULL && *dir != '\0' && chdir(dir) != 0)
            _exit(127);
        execlp("xdg-open", "xdg-open", file, (char *)NULL);
        _exit(127);
    }
    if (pid < 0 || waitpid(pid, &status, 0) < 0 || !WIFEXITED(status) || WEXITSTATUS(status) != 0)
        return 2;
    return 42;
}
