/*
 * Wraps a Guid and writes it as its 16 bytes in base64, with the two trailing '=' dropped and '/'
 * and '+' swapped for '_' and '-'; Decode reverses the swaps and restores the padding. Equality,
 * hashing and both operators compare only the wrapped Guid, so two values are equal exactly when
 * their Guids are, whatever text made them. Implicit conversions run both ways with string and
 * Guid.
 */
namespace Halcyon.Misc
{
    using System;

    /// <summary>
    /// A Guid written as 22 URL-safe base64 characters, for ids in URLs, forms and cookies.
    /// </summary>
    [Serializable]
    public struct ShortGuid
    {
        public static readonly ShortGuid Empty = new ShortGuid(Guid.Empty);

        private readonly Guid guid;

        /// <summary>
        /// Reads the short form, or a Guid in any of the forms Guid parses; null gives Empty.
        /// </summary>
        public ShortGuid(String value)
        {
            // Length alone decides: 22 characters are read as the short form, and any other length
            // goes to the Guid parser, which throws on text it cannot read.
            this.guid = value == null ? Guid.Empty : value.Length == 22 ? ShortGuid.Decode(value) : new Guid(value);
        }

        public ShortGuid(Guid guid)
        {
            this.guid = guid;
        }

        public Guid Guid
        {
            get { return this.guid; }
        }

        public String Value
        {
            get { return ShortGuid.Encode(this.guid); }
        }

        public static ShortGuid NewGuid()
        {
            return new ShortGuid(Guid.NewGuid());
        }

        public static String Encode(Guid guid)
        {
            // 16 bytes make 24 base64 characters ending in "==", so the first 22 hold all the
            // data.
            return Convert.ToBase64String(guid.ToByteArray()).Substring(0, 22).Replace('/', '_').Replace('+', '-');
        }

        public static Guid Decode(String value)
        {
            return new Guid(Convert.FromBase64String(value.Replace('_', '/').Replace('-', '+') + "=="));
        }

        public override String ToString()
        {
            return this.Value;
        }

        public override Boolean Equals(Object obj)
        {
            return obj is ShortGuid other && other.guid == this.guid;
        }

        public override Int32 GetHashCode()
        {
            return this.guid.GetHashCode();
        }

        public static Boolean operator ==(ShortGuid x, ShortGuid y)
        {
            return x.guid == y.guid;
        }

        public static Boolean operator !=(ShortGuid x, ShortGuid y)
        {
            return x.guid != y.guid;
        }

        public static implicit operator String(ShortGuid shortGuid)
        {
            return shortGuid.Value;
        }

        public static implicit operator Guid(ShortGuid shortGuid)
        {
            return shortGuid.guid;
        }

        /// <summary>
        /// Converts through the string constructor, so a null string gives Empty.
        /// </summary>
        public static implicit operator ShortGuid(String value)
        {
            return new ShortGuid(value);
        }

        public static implicit operator ShortGuid(Guid guid)
        {
            return new ShortGuid(guid);
        }
    }
}
