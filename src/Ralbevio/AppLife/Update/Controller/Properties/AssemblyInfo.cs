/*
 * Assembly attributes of the update component: the tests project reads its internal types (the
 * package reader).
 */
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("tests")]
