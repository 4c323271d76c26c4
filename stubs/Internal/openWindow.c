/* Stand-in do navegador para o plugin openWindow (src/Plugins/WebGL/openWindow.jslib):
   o .NET carrega DllImport("__Internal") de lib__Internal.so; aqui só escreve o endereço que abriria. */
#include <stdio.h>

void openWindow(const char *url)
{
    printf("openWindow: %s\n", url);
    fflush(stdout);
}
