/*
 * Token types for V3000 text: integers, doubles, strings, lists, key-value pairs, and flag tokens
 * that mark line ends, end tags, the file end or an invalid line start. The abstract base stores
 * the starting position. It gives every query a default that returns false and writes a neutral
 * out value. Callers can therefore ask any token whether it is, or can be read as, a given kind
 * without casting, and each subclass overrides only the queries it answers. Numeric tokens keep
 * the text they were read from, so they can also be compared with a string or read as one.
 */
#region Using

using System;
using System.Collections;

#endregion

namespace bradeto.Lib.Classes.Chem.Data.Parsers.Tokens
{
    /// <summary>
    /// The specific class of the V3000Token. Contains a basic implementation of the IToken interface for this
    /// token type.
    /// </summary>
    internal abstract class V3000Token : ICloneable
    {
        /// <summary>
        /// Every Clone passes both position values on, so a copy reports the same place in the
        /// input as its original.
        /// </summary>
        internal int line;
        internal int column;

        public abstract object Clone();

        /// <summary>
        /// The constructor of the class
        /// </summary>
        /// <param name="line">The line number where the Token starts.</param>
        /// <param name="column">The column where the Token starts. The counting of the columns starts with 1.</param>
        internal V3000Token(int line, int column)
        {
            this.line = line;
            this.column = column;
        }

        #region Some default methods to be overriden by the real tokens

        /// <summary>
        /// Each Is query returns false by default, so a subclass answers true only for the kinds it
        /// overrides.
        /// </summary>
        internal virtual bool IsInt()
        {
            return false;
        }

        internal virtual bool IsDouble()
        {
            return false;
        }

        internal virtual bool IsString()
        {
            return false;
        }

        internal virtual bool IsPair()
        {
            return false;
        }

        internal virtual bool IsList()
        {
            return false;
        }

        internal virtual bool IsLineEnd()
        {
            return false;
        }

        internal virtual bool IsAnyEnd()
        {
            return false;
        }

        internal virtual bool IsEndTag()
        {
            return false;
        }

        internal virtual bool IsFileEnd()
        {
            return false;
        }

        internal virtual bool IsInvalidLine()
        {
            return false;
        }

        internal virtual bool IsString(string s)
        {
            return false;
        }

        /// <summary>
        /// Each Get query fails by default and sets its out value to 0, 0.0, "" or null. Callers
        /// must check the return value rather than rely on the out value.
        /// </summary>
        internal virtual bool GetInt(out int i)
        {
            i = 0;

            return false;
        }

        internal virtual bool GetDouble(out double d)
        {
            d = 0.0;

            return false;
        }

        internal virtual bool GetString(out string s)
        {
            s = "";

            return false;
        }

        internal virtual bool GetKey(out string key)
        {
            key = "";

            return false;
        }

        internal virtual bool GetValue(out V3000Token token)
        {
            token = null;

            return false;
        }

        internal virtual bool GetListSize(out int size)
        {
            size = 0;

            return false;
        }

        internal virtual bool GetListElem(int index, out V3000Token token)
        {
            token = null;

            return false;
        }
        #endregion
    }

    /// <summary>
    /// Represents a integer number.
    /// </summary>
    internal class V3000IntegerToken : V3000Token
    {
        internal int value;
        internal string orgTokenString;

        internal V3000IntegerToken(int value, int line, int column, string orgTokenString) :
            base(line, column)
        {
            this.value = value;
            this.orgTokenString = orgTokenString;
        }

        public override object Clone()
        {
            V3000IntegerToken token = new V3000IntegerToken(value, line, column, orgTokenString);

            return token;
        }

        internal override bool IsInt()
        {
            return true;
        }

        /// <summary>
        /// An integer token also counts as a double, so code that asks IsDouble accepts both 5 and
        /// 5.0.
        /// </summary>
        internal override bool IsDouble()
        {
            return true;
        }

        /// <summary>
        /// Compares the given string with the original text, not the parsed number, through
        /// Strings.CompareNoCase. A token read from "007" is tested against "007", not "7", though
        /// its value is 7.
        /// </summary>
        internal override bool IsString(string s)
        {
            return Strings.CompareNoCase(s, orgTokenString) == 0;
        }

        internal override bool GetInt(out int i)
        {
            i = value;

            return true;
        }

        internal override bool GetDouble(out double d)
        {
            // Widening an int to a double is exact for every int, so no value is lost here.
            d = value;

            return true;
        }

        /// <summary>
        /// Numeric tokens can be read as strings, returning the source text, while the no-argument
        /// IsString stays false. Only string tokens report IsString().
        /// </summary>
        internal override bool GetString(out string s)
        {
            s = orgTokenString;

            return true;
        }
    }

    /// <summary>
    /// Represents a floating point number.
    /// </summary>
    internal class V3000DoubleToken : V3000Token
    {
        internal double value;
        internal string orgTokenString;

        internal V3000DoubleToken(double value, int line, int column, string orgTokenString) :
            base(line, column)
        {
            this.value = value;
            this.orgTokenString = orgTokenString;
        }

        public override object Clone()
        {
            V3000DoubleToken token = new V3000DoubleToken(value, line, column, orgTokenString);

            return token;
        }

        /// <summary>
        /// A double token does not answer IsInt or GetInt, so a token read as 3.0 cannot be read as
        /// an integer.
        /// </summary>
        internal override bool IsDouble()
        {
            return true;
        }

        internal override bool IsString(string s)
        {
            return Strings.CompareNoCase(s, orgTokenString) == 0;
        }

        internal override bool GetDouble(out double d)
        {
            d = value;

            return true;
        }

        internal override bool GetString(out string s)
        {
            s = orgTokenString;

            return true;
        }
    }

    /// <summary>
    /// Represents a string.
    /// </summary>
    internal class V3000StringToken : V3000Token
    {
        internal string value;

        internal V3000StringToken(string value, int line, int column) :
            base(line, column)
        {
            this.value = value;
        }

        public override object Clone()
        {
            V3000StringToken token = new V3000StringToken(value, line, column);

            return token;
        }

        internal override bool IsString()
        {
            return true;
        }

        internal override bool IsString(string s)
        {
            // Uses the same comparison as the numeric tokens, applied to the stored string.
            return Strings.CompareNoCase(s, value) == 0;
        }

        internal override bool GetString(out string s)
        {
            s = value;

            return true;
        }
    }

    /// <summary>
    /// Represents a list of tokens.
    /// </summary>
    internal class V3000ListToken : V3000Token
    {
        internal ArrayList value;

        internal V3000ListToken(int line, int column) :
            base(line, column)
        {
            value = new ArrayList();
        }

        /// <summary>
        /// Tokens stay in the order they were added, and GetListElem indexes them from 0.
        /// </summary>
        internal void AddToken(V3000Token token)
        {
            value.Add(token);
        }

        public override object Clone()
        {
            V3000ListToken token = new V3000ListToken(line, column);

            foreach (V3000Token element in value)
            {
                // Each element is cloned in turn, so the copy has its own list and its own element
                // tokens.
                token.AddToken((V3000Token)element.Clone());
            }

            return token;
        }

        internal override bool IsList()
        {
            return true;
        }

        internal override bool GetListSize(out int size)
        {
            size = value.Count;

            return true;
        }

        internal override bool GetListElem(int index, out V3000Token token)
        {
            token = null;
            
            // An index equal to or past Count returns false with a null token. For example, a list
            // of 3 fails for index 3.
            if (index >= value.Count)
                return false;

            token = (V3000Token)value[index];

            return true;
        }
    }

    /// <summary>
    /// Represents a key-value pair.
    /// </summary>
    internal class V3000PairToken : V3000Token
    {
        internal string key;
        /// <summary>
        /// Can be any token, including a nested list or another pair.
        /// </summary>
        internal V3000Token value;
        
        internal V3000PairToken(string key, V3000Token value, int line, int column) :
            base(line, column)
        {
            this.key = key;
            this.value = value;
        }

        internal override bool IsPair()
        {
            return true;
        }

        internal override bool GetKey(out string key)
        {
            key = this.key;

            return true;
        }

        internal override bool GetValue(out V3000Token token)
        {
            token = value;

            return true;
        }

        public override object Clone()
        {
            // Unlike the list token, this passes the same value object on, so the copy and the
            // original share their value token.
            V3000PairToken token = new V3000PairToken(key, value, line, column);

            return token;
        }
    }

    /// <summary>
    /// Represents some line information.
    /// </summary>
    internal class V3000FlagToken : V3000Token
    {
        /// <summary>
        /// These flags are possible.
        /// </summary>
        internal enum Flags
        {
            /// <summary>
            /// As the first member, this is the default value of Flags. None of the query methods
            /// returns true for it.
            /// </summary>
            Invalid,
            /// <summary>
            /// A line end.
            /// </summary>
            LineEnd,
            /// <summary>
            /// An end token.
            /// </summary>
            EndTag,
            /// <summary>
            /// End of the file.
            /// </summary>
            FileEnd,
            /// <summary>
            /// The first characters of ths line do not belong to a valid command token.
            /// </summary>
            InvalidLineStart
        }

        internal Flags flag;

        internal V3000FlagToken(Flags flag, int line, int column) :
            base(line, column)
        {
            this.flag = flag;
        }

        internal override bool IsAnyEnd()
        {
            // Line end, end tag and file end all count as an end; Invalid and InvalidLineStart do
            // not.
            return flag == Flags.LineEnd || flag == Flags.EndTag || flag == Flags.FileEnd;
        }

        internal override bool IsEndTag()
        {
            return flag == Flags.EndTag;
        }

        internal override bool IsFileEnd()
        {
            return flag == Flags.FileEnd;
        }

        internal override bool IsInvalidLine()
        {
            // True only for InvalidLineStart, not for the Invalid default.
            return flag == Flags.InvalidLineStart;
        }

        internal override bool IsLineEnd()
        {
            return flag == Flags.LineEnd;
        }

        public override object Clone()
        {
            V3000FlagToken token = new V3000FlagToken(flag, line, column);

            return token;
        }
    }
}
