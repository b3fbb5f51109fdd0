/* Stand-in for LIRA's SapMU.dll expression evaluator: BaseCalc_Evaluate2(&Expression, Name, &Value).
   Expression is "name=expr;name=expr;..."; Value gets the last definition of Name, or Name itself read as an
   expression. An expression has numbers, + - * / ^, parentheses, the functions sqrt abs sin cos tan atan exp log,
   and names, each standing for its last definition before the statement that uses it. Returns 0, or -1 on error. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <ctype.h>

#define MAX_DEFS 512

typedef struct { char *name, *expr; } def_t;
typedef struct { const char *p; def_t *defs; int ndefs, depth, err; } ctx_t;

static double expr(ctx_t *c);
static double lookup(def_t *defs, int before, const char *name, int depth, int *err);

static char *to_utf8(const uint16_t *s)
{
    size_t n = 0, k = 0;
    while (s && s[n]) n++;
    char *r = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint16_t ch = s[i];
        if (ch < 0x80) r[k++] = (char)ch;
        else if (ch < 0x800) { r[k++] = (char)(0xC0 | ch >> 6); r[k++] = (char)(0x80 | (ch & 0x3F)); }
        else { r[k++] = (char)(0xE0 | ch >> 12); r[k++] = (char)(0x80 | (ch >> 6 & 0x3F)); r[k++] = (char)(0x80 | (ch & 0x3F)); }
    }
    r[k] = 0;
    return r;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static int is_name_char(char ch, int first)
{
    return isalpha((unsigned char)ch) || ch == '_' || (unsigned char)ch >= 0x80 || (!first && isdigit((unsigned char)ch));
}

static void skip(ctx_t *c) { while (isspace((unsigned char)*c->p)) c->p++; }

static double primary(ctx_t *c)
{
    skip(c);
    if (*c->p == '(') {
        c->p++;
        double v = expr(c);
        skip(c);
        if (*c->p == ')') c->p++; else c->err = 1;
        return v;
    }
    if (isdigit((unsigned char)*c->p) || *c->p == '.') {
        char *end;
        double v = strtod(c->p, &end);
        if (end == c->p) c->err = 1;
        c->p = end;
        return v;
    }
    if (is_name_char(*c->p, 1)) {
        char name[256];
        int n = 0;
        while (is_name_char(*c->p, 0) && n < 255) name[n++] = *c->p++;
        name[n] = 0;
        skip(c);
        if (*c->p == '(') {
            c->p++;
            double a = expr(c);
            skip(c);
            if (*c->p == ')') c->p++; else c->err = 1;
            static const char *fn[] = { "sqrt", "abs", "sin", "cos", "tan", "atan", "exp", "log" };
            static double (*const f[])(double) = { sqrt, fabs, sin, cos, tan, atan, exp, log };
            for (int i = 0; i < 8; i++)
                if (!strcmp(name, fn[i])) return f[i](a);
            c->err = 1;
            return 0;
        }
        return lookup(c->defs, c->ndefs, name, c->depth + 1, &c->err);
    }
    c->err = 1;
    return 0;
}

static double factor(ctx_t *c)
{
    skip(c);
    if (*c->p == '-') { c->p++; return -factor(c); }
    if (*c->p == '+') { c->p++; return factor(c); }
    double v = primary(c);
    skip(c);
    if (*c->p == '^') { c->p++; v = pow(v, factor(c)); }
    return v;
}

static double term(ctx_t *c)
{
    double v = factor(c);
    for (;;) {
        skip(c);
        if (*c->p == '*') { c->p++; v *= factor(c); }
        else if (*c->p == '/') { c->p++; double d = factor(c); if (d == 0) c->err = 1; else v /= d; }
        else return v;
    }
}

static double expr(ctx_t *c)
{
    double v = term(c);
    for (;;) {
        skip(c);
        if (*c->p == '+') { c->p++; v += term(c); }
        else if (*c->p == '-') { c->p++; v -= term(c); }
        else return v;
    }
}

static double eval(def_t *defs, int ndefs, const char *text, int depth, int *err)
{
    ctx_t c = { text, defs, ndefs, depth, 0 };
    double v = depth > 64 ? (c.err = 1, 0) : expr(&c);
    skip(&c);
    if (*c.p) c.err = 1;
    if (c.err) *err = 1;
    return v;
}

static double lookup(def_t *defs, int before, const char *name, int depth, int *err)
{
    for (int i = before - 1; i >= 0; i--)
        if (!strcmp(defs[i].name, name))
            return eval(defs, i, defs[i].expr, depth, err);
    *err = 1;
    return 0;
}

int32_t BaseCalc_Evaluate2(uint16_t **expression, const uint16_t *name, double *value)
{
    char *text = to_utf8(expression ? *expression : NULL), *want = to_utf8(name);
    def_t defs[MAX_DEFS];
    int ndefs = 0, err = 0;
    for (char *st = strtok(text, ";"); st && ndefs < MAX_DEFS; st = strtok(NULL, ";")) {
        char *eq = strchr(st, '=');
        if (!eq) continue;
        *eq = 0;
        defs[ndefs].name = trim(st);
        defs[ndefs].expr = trim(eq + 1);
        ndefs++;
    }
    char *w = trim(want);
    int defined = 0;
    for (int i = 0; i < ndefs; i++)
        if (!strcmp(defs[i].name, w)) defined = 1;
    double v = defined ? lookup(defs, ndefs, w, 0, &err) : eval(defs, ndefs, w, 0, &err);
    if (!err) *value = v;
    free(text);
    free(want);
    return err ? -1 : 0;
}
