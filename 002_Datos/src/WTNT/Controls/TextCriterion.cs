/*
 * Validates text a user types as a filter and turns it into an SQL condition. Each criterion type
 * overrides two regular expressions. MatchingRegExp is checked by Set when input arrives.
 * SQLMatchingRegExp is checked again when SQLFilterString is built and can be stricter, so input
 * that is accepted but incomplete simply produces no condition. Accepted text is stored unchanged
 * in FilterString, except that FloatTextCriterion normalises the decimal comma. The subclasses
 * vary the regexes and what an empty criterion means in SQL.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices; 

namespace Datos.WTNT.Controls
{
    [ComVisible(false)]
    public class TextCriterion : Criterion
    {
        #region overridable static properties
        /// <summary>
        /// The default accepts any single-line text; subclasses narrow it.
        /// </summary>
        protected virtual string MatchingRegExp
        {
            get
            {
                return @"^.*$";
            }
        }
        /// <summary>
        /// Used only through TryParseAsSQL when SQL is generated, which lets a subclass accept
        /// partial input while typing but reject it for SQL.
        /// </summary>
        protected virtual string SQLMatchingRegExp
        {
            get
            {
                return @"^.*$";
            }
        }
        #endregion overridable static fields

        public TextCriterion(string name)
            : base(name)
        {
            this.FilterString = "";
        }

        public virtual bool TryParse(string stringExpression, out string filterExpression)
        {
            return TryParse(stringExpression, out filterExpression, this.MatchingRegExp);
        }

        public virtual bool TryParseAsSQL(string stringExpression, out string filterExpression)
        {
            return TryParse(stringExpression, out filterExpression, this.SQLMatchingRegExp);
        }

        /// <summary>
        /// On a match the input is passed through unchanged; on failure the out value is "" and the
        /// result is false.
        /// </summary>
        protected virtual bool TryParse(string stringExpression, out string filterExpression, string matchingRegExp)
        {
            if (Regex.IsMatch(stringExpression, matchingRegExp))
            {
                filterExpression = stringExpression;
                return true;
            }
            else
            {
                filterExpression = "";
                return false;
            }
        }

        /// <summary>
        /// Empty input skips validation and, because parsedValue stays "", clears FilterString. Any
        /// other text must match MatchingRegExp. The argument is cast to string, so other object
        /// types fail the cast.
        /// </summary>
        public override void Set(object stringExpression)
        {
            string parsedValue = "";
            if ((((string)stringExpression).Length == 0) ||
                (TryParse((string)stringExpression, out parsedValue)))
            {
                this.FilterString = parsedValue;
            }
            else
            {
                // Reset runs before the throw, so a rejected value also discards the previous one
                // instead of leaving it active.
                this.Reset();
                throw new ArgumentException(string.Format("Argument is not valid: '{0}'", stringExpression));
            }
        }
    }

    [ComVisible(false)]
    public class NumericTextCriterion : TextCriterion
    {
        #region overridable static properties
        protected override string MatchingRegExp
        {
            get
            {
                // Accepts an optional comparison operator, digits, an optional '.' or ','
                // separator and more digits. Both digit groups are optional, so ">" or "3," pass
                // while the user is typing; for example ">=3,5" is accepted.
                return @"^(=|==|>|<|>=|<=|<>)?[0-9]*(\.|\,)?[0-9]*$";
            }
        }

        protected override string SQLMatchingRegExp
        {
            get
            {
                // The last digit group needs at least one digit, so ">" or "3," are accepted by
                // Set but produce no SQL condition.
                return @"^(=|==|>|<|>=|<=|<>)?[0-9]*(\.|\,)?[0-9]+$";
            }
        }
        #endregion overridable static fields

        protected virtual bool HasSign
        {
            get
            {
                // Detects an operator the user typed, so SQLFilterString only adds "=" when none
                // is present.
                return System.Text.RegularExpressions.Regex.IsMatch(this.FilterString, @"^(>|<|=)+");
            }
        }

        public NumericTextCriterion(string name)
            : base(name)
        {
        }

        #region overridable properties
        public override string SQLFilterString
        {
            get
            {
                // Empty or SQL-invalid text gives "" (no condition). Otherwise, for Name "Qty",
                // "5" becomes "Qty=5" and ">=5" becomes "Qty>=5".
                string sqlFilterStr;
                if ((!this.IsEmpty) &&
                    (this.TryParseAsSQL(this.FilterString, out sqlFilterStr)))
                {
                    return this.Name + (!this.HasSign ? "=" : "") + sqlFilterStr;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion overridable properties
    }

    [ComVisible(false)]
    public class IntTextCriterion : NumericTextCriterion
    {
        public IntTextCriterion(string name)
            : base(name)
        {
        }

        #region overridable static properties
        protected override string MatchingRegExp
        {
            get
            {
                // The same as the numeric pattern but with no decimal separator, so "3.5" is
                // rejected.
                return @"^(=|==|>|<|>=|<=|<>)?[0-9]*$";
            }
        }

        protected override string SQLMatchingRegExp
        {
            get
            {
                return @"^(=|==|>|<|>=|<=|<>)?[0-9]+$";
            }
        }
        #endregion overridable static fields
    }

    [ComVisible(false)]
    public class DecimalTextCriterion : NumericTextCriterion
    {
        public DecimalTextCriterion(string name)
            : base(name)
        {
        }


        #region overridable static properties
        protected override string MatchingRegExp
        {
            get
            {
                // Only plain digits are allowed, with no operator or separator, so any accepted
                // value becomes Name=digits.
                return @"^[0-9]*$";
            }
        }

        protected override string SQLMatchingRegExp
        {
            get
            {
                return @"^[0-9]+$";
            }
        }
        #endregion overridable static fields
    }

    [ComVisible(false)]
    public class PositiveIntTextCriterion : IntTextCriterion
    {
        public PositiveIntTextCriterion(string name)
            : base(name)
        {
        }

        #region Overridden members
        /// <summary>
        /// An empty criterion yields "Name &gt; 0" instead of no condition, so leaving the field
        /// blank still limits rows to positive values.
        /// </summary>
        public override string SQLFilterString
        {
            get
            {
                if (this.IsEmpty)
                {
                    return (this.Name + " > 0");
                }
                else
                {
                    return base.SQLFilterString;
                }
            }
        }
        #endregion Overridden members

    }

    [ComVisible(false)]
    public class FloatTextCriterion : NumericTextCriterion
    {
        public FloatTextCriterion(string name)
            : base(name)
        {
        }

        #region public methods
        /// <summary>
        /// After the base validation, commas become periods, so "3,5" is stored as "3.5" and yields
        /// "Name=3.5". If the base throws, the replacement never runs.
        /// </summary>
        public override void Set(object stringExpression)
        {
            base.Set(stringExpression); // An eventual exception is being thrown in here

            this.FilterString = this.FilterString.Replace(',', '.');
        }
        #endregion
    }

    [ComVisible(false)]
    public class StringTextCriterion : TextCriterion
    {
        /// <summary>
        /// Inserted into the regexes after a backslash, so it is treated as a single literal
        /// character.
        /// </summary>
        protected string StringWildCard { get; set; }
        #region overridable static properties
        protected override string MatchingRegExp
        {
            get
            {
                // Allows the wildcard only as the first and/or last character. With "*", "*abc*"
                // is accepted but "a*b" is rejected. The SQL pattern is identical.
                return @"^\" + this.StringWildCard + @"?[^\" + this.StringWildCard + @"]*\" + this.StringWildCard + @"?$";
            }
        }

        protected override string SQLMatchingRegExp
        {
            get
            {
                return @"^\" + this.StringWildCard + @"?[^\" + this.StringWildCard + @"]*\" + this.StringWildCard + @"?$";
            }
        }
        #endregion overridable static fields

        /// <summary>
        /// The wildcard defaults to "*".
        /// </summary>
        public StringTextCriterion(string name, string stringWildCard = "*")
            : base(name)
        {
            StringWildCard = stringWildCard;
        }

        #region overridable properties
        public override string SQLFilterString
        {
            get
            {
                // A lone "*" means "match everything" and, like an empty criterion, adds no
                // condition.
                if (this.IsEmpty || this.FilterString.Equals("*"))
                {
                    return "";
                }

                // '[', ']' and, unless it is the wildcard, '%' are wrapped in brackets so LIKE
                // matches them literally, e.g. with the wildcard '*', "50%" becomes "50[%]".
                string filterString = Regex.Replace(this.FilterString, this.StringWildCard == "%" ? "(?<chr>[\\[\\]])" : "(?<chr>[\\[\\]%])", "[${chr}]").TrimEnd();
                // Single quotes are doubled so the text stays inside the SQL literal, e.g.
                // "O'Brien" becomes "O''Brien".
                filterString = filterString.Replace("'", "''");

                // The user's "*" is swapped for the configured wildcard, so input always uses "*"
                // whatever the query syntax expects.
                filterString = filterString.Replace("*", this.StringWildCard);

                // The wildcard is appended unless already present, turning plain text into a
                // prefix match: Name "City", input "Ams" and wildcard "%" give "City LIKE 'Ams%'".
                return this.Name + " LIKE '" + filterString + (!filterString.EndsWith(this.StringWildCard) ? this.StringWildCard + "'" : "'");
            }
        }
        #endregion overridable properties
    }

    [ComVisible(false)]
    public class NotNullStringTextCriterion : StringTextCriterion
    {
        public NotNullStringTextCriterion(string name, string stringWildCard = "*")
            : base(name, stringWildCard)
        {
        }

        #region overridden properties
        public override string SQLFilterString
        {
            get
            {
                // An empty criterion gives "Name>''", which in SQL excludes NULL and empty values,
                // instead of adding no condition.
                if(this.IsEmpty)
                {
                    return string.Format("{0}>''",this.Name);
                }
                else
                {
                    return base.SQLFilterString;
                }
            }
        }
        #endregion
    }
}
