/*
 * Exception type whose message is exactly the string given at construction.
 */
using System;

namespace Tagman.Model
{
    class RenameException : Exception
    {
        public RenameException(string missingField) : base(missingField)
        {
        }
    }
}
