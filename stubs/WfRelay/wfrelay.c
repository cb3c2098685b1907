/*
 * Stand-in for WfRelay.dll, the native relay between 022_WordFastConnector and a Wordfast TM
 * server. Built to libWfRelay.so beside WordFastConnector.dll and Interop.WFRelayWrap.dll.
 *
 * PostCommand(cmd, VARIANT text) runs the command against the server and keeps its status and
 * reply; WaitStatus(cmd, maxTime) returns that status; LastReply() hands the last reply (UTF-8)
 * to the wrapper. Command 22 opens the session: its text is "user:pwd@host:port" or "host:port";
 * the relay keeps that TCP connection for the later commands, and command 25 closes it.
 *
 * Framing with the server (stubs/Services): the request is "<cmd> <length>\n<text>", the answer
 * "<status> <length>\n<reply>", lengths in bytes of UTF-8.
 */
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

/* A VARIANT passed by value: vt 8 (VT_BSTR) carries a BSTR, UTF-16 text after a byte length. */
typedef struct
{
    unsigned short vt, reserved1, reserved2, reserved3;
    void *value;
    void *record;
} VARIANT;

/* WFCommand: ErrCode 0 pending, 1 done, other = error; FuncName = the command. */
typedef struct
{
    unsigned char ErrCode, FuncName, FileType, Other;
} WFCommand;

static int session = -1;
static WFCommand status;
static char *reply;

/* The BSTR's UTF-16 text as UTF-8 (a caller's free()). */
static char *bstr_to_utf8(const unsigned short *text)
{
    unsigned int units = text ? ((const unsigned int *)text)[-1] / 2 : 0;
    char *out = malloc(units * 3 + 1), *p = out;
    for (unsigned int i = 0; i < units; i++)
    {
        unsigned int c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < units)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80)
            *p++ = c;
        else if (c < 0x800)
            *p++ = 0xC0 | c >> 6, *p++ = 0x80 | (c & 0x3F);
        else if (c < 0x10000)
            *p++ = 0xE0 | c >> 12, *p++ = 0x80 | (c >> 6 & 0x3F), *p++ = 0x80 | (c & 0x3F);
        else
            *p++ = 0xF0 | c >> 18, *p++ = 0x80 | (c >> 12 & 0x3F), *p++ = 0x80 | (c >> 6 & 0x3F), *p++ = 0x80 | (c & 0x3F);
    }
    *p = 0;
    return out;
}

static int connect_to(const char *host, const char *port)
{
    struct addrinfo hints = {0}, *found;
    int fd = -1;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &found) != 0)
        return -1;
    fd = socket(found->ai_family, found->ai_socktype, found->ai_protocol);
    if (fd >= 0 && connect(fd, found->ai_addr, found->ai_addrlen) != 0)
    {
        close(fd);
        fd = -1;
    }
    freeaddrinfo(found);
    return fd;
}

static int read_line(int fd, char *line, size_t size)
{
    size_t n = 0;
    while (n + 1 < size && read(fd, line + n, 1) == 1)
        if (line[n++] == '\n')
        {
            line[n] = 0;
            return 1;
        }
    return 0;
}

/* Sends one command on the session and reads its status and reply; 0 when the session failed. */
static int exchange(int cmd, const char *text)
{
    char head[64];
    size_t length = strlen(text), got = 0;
    int code;
    snprintf(head, sizeof head, "%d %zu\n", cmd, length);
    if (write(session, head, strlen(head)) < 0 || write(session, text, length) < 0 || !read_line(session, head, sizeof head) ||
        sscanf(head, "%d %zu", &code, &length) != 2)
        return 0;
    free(reply);
    reply = calloc(length + 1, 1);
    while (got < length)
    {
        ssize_t n = read(session, reply + got, length - got);
        if (n <= 0)
            return 0;
        got += n;
    }
    status.ErrCode = (unsigned char)code;
    return 1;
}

void PostCommand(int cmd, VARIANT text)
{
    char *body = bstr_to_utf8(text.vt == 8 ? text.value : NULL);
    status.ErrCode = 0;
    status.FuncName = (unsigned char)cmd;
    if (cmd == 22)
    {
        /* "user:pwd@host:port": the session goes to host:port, the credentials to the server. */
        char *at = strrchr(body, '@'), *address = at ? at + 1 : body, *colon = strrchr(address, ':');
        if (at)
            *at = 0;
        if (session >= 0)
            close(session);
        session = -1;
        if (colon)
        {
            *colon = 0;
            session = connect_to(address, colon + 1);
        }
        if (session < 0 || !exchange(22, at ? body : ""))
            status.ErrCode = 2;
    }
    else if (session < 0 || !exchange(cmd, body))
        status.ErrCode = 2;
    if (cmd == 25 && session >= 0)
    {
        close(session);
        session = -1;
    }
    free(body);
}

WFCommand WaitStatus(int cmd, int maxTime)
{
    (void)maxTime;
    WFCommand result = status;
    if (result.FuncName != (unsigned char)cmd)
        result.ErrCode = 0, result.FuncName = (unsigned char)cmd;
    return result;
}

const char *LastReply(void)
{
    return reply ? reply : "";
}
