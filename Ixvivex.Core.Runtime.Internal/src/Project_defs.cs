#define TRACE
