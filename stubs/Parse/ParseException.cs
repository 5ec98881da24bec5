// Stand-in for Parse.ParseException (the Parse SDK's error): the error a failed Parse task carries.
using System;

namespace Parse
{
    public class ParseException : Exception
    {
        public const int ObjectNotFound = 101;
        public const int UsernameMissing = 200;
        public const int PasswordMissing = 201;
        public const int UsernameTaken = 202;

        public ParseException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
