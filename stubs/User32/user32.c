/*
 * Stand-in for the User32.dll function 021_WebView2Control imports, PostMessage. Built to
 * libUser32.dll.so beside the assembly that calls it. It records each message it is given
 * (there is no window to deliver it to); LastPostedMessage and PostedMessageCount read them back.
 */
static int last_message = -1;
static int posted;

int PostMessage(void *hWnd, int uMsg, int wParam, const char *lParam)
{
    (void)hWnd;
    (void)wParam;
    (void)lParam;
    last_message = uMsg;
    posted++;
    return 1;
}

int LastPostedMessage(void)
{
    return last_message;
}

int PostedMessageCount(void)
{
    return posted;
}
