/*
 * Stand-in for the "Microsoft Access Driver (*.mdb, *.accdb)" ODBC driver: an .mdb file here is
 * an SQLite database. SQLDriverConnect rewrites Dbq= to Database= (with '/' for '\' in the
 * path), adds NoCreat=1 so that a missing file fails to connect as with Access, and hands on
 * to the SQLite ODBC driver, which this library is linked against, so the driver manager
 * finds every other SQL* function through it.
 * Build: build.sh (links it with an rpath to the SQLite driver's folder).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <strings.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*connect_fn)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *, SQLSMALLINT, SQLSMALLINT *, SQLUSMALLINT);

SQLRETURN SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT inLen,
                           SQLCHAR *out, SQLSMALLINT outMax, SQLSMALLINT *outLen, SQLUSMALLINT completion)
{
    char conn[4096] = "";
    size_t n = inLen == SQL_NTS ? strlen((char *)in) : (size_t)inLen;
    const char *p = (const char *)in, *end = p + n;
    while (p < end && strlen(conn) < sizeof conn - 64) {
        const char *semi = memchr(p, ';', end - p);
        size_t len = semi ? (size_t)(semi - p) : (size_t)(end - p);
        if (len > 4 && strncasecmp(p, "Dbq=", 4) == 0) {
            strcat(conn, "Database=");
            size_t at = strlen(conn);
            for (size_t i = 4; i < len && at < sizeof conn - 16; i++)
                conn[at++] = p[i] == '\\' ? '/' : p[i];
            conn[at] = 0;
            strcat(conn, ";NoCreat=1;");
        } else if (len > 0 && len < sizeof conn - strlen(conn) - 2) {
            strncat(conn, p, len);
            strcat(conn, ";");
        }
        p += len + 1;
    }
    connect_fn next = (connect_fn)dlsym(RTLD_NEXT, "SQLDriverConnect");
    return next(hdbc, hwnd, (SQLCHAR *)conn, SQL_NTS, out, outMax, outLen, SQL_DRIVER_NOPROMPT);
}

typedef SQLRETURN (*attribute_fn)(SQLHSTMT, SQLUSMALLINT, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *, SQLLEN *);
typedef SQLRETURN (*describe_fn)(SQLHSTMT, SQLUSMALLINT, SQLCHAR *, SQLSMALLINT, SQLSMALLINT *, SQLSMALLINT *, SQLULEN *, SQLSMALLINT *, SQLSMALLINT *);

SQLRETURN SQLColAttribute(SQLHSTMT stmt, SQLUSMALLINT column, SQLUSMALLINT field, SQLPOINTER text,
                          SQLSMALLINT textMax, SQLSMALLINT *textLen, SQLLEN *number)
{
    if (field == SQL_DESC_CONCISE_TYPE && number) {
        SQLSMALLINT type = 0;
        describe_fn describe = (describe_fn)dlsym(RTLD_NEXT, "SQLDescribeCol");
        SQLRETURN ret = describe(stmt, column, NULL, 0, NULL, &type, NULL, NULL, NULL);
        *number = type;
        return ret;
    }
    attribute_fn next = (attribute_fn)dlsym(RTLD_NEXT, "SQLColAttribute");
    return next(stmt, column, field, text, textMax, textLen, number);
}
