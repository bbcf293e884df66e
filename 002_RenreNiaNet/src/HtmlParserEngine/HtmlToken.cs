using System;
using System.Collections.Generic;

namespace RenreNia.Net.HtmlParserEngine
{
    /// <summary>
    /// One piece of an HTML page: a tag (a comment counts as one) or a run of text between tags.
    /// </summary>
    public class HtmlToken
    {
        private string tokenString;
        private int tokenStartInPage;

        public HtmlToken(string tokenString, int tokenStartInPage)
        {
            this.tokenString = tokenString;
            this.tokenStartInPage = tokenStartInPage;
        }

        protected HtmlToken(HtmlToken token)
            : this(token.TokenString, token.TokenStartInPage)
        {
        }

        public string TokenString
        {
            get
            {
                return this.tokenString;
            }
        }
        public int TokenStartInPage
        {
            get
            {
                return this.tokenStartInPage;
            }
        }
        public int TokenEndInPage
        {
            get
            {
                return this.tokenStartInPage + this.tokenString.Length - 1;
            }
        }
        public string Href
        {
            get
            {
                return this.GetAttribute("href");
            }
        }
        public string Src
        {
            get
            {
                return this.GetAttribute("src");
            }
        }

        /// <summary>
        /// The URL of a meta refresh tag's content ("5; url=page.html"), String.Empty when none.
        /// </summary>
        public string MetaRefreshTarget
        {
            get
            {
                string content = this.GetAttribute("content");
                int index = content.ToLower().IndexOf("url=");
                if (index < 0) return string.Empty;
                return content.Substring(index + 4).Trim().Trim('\'', '"');
            }
        }

        /// <summary>
        /// Cuts a page into consecutive tokens which, put back together, give the page.
        /// </summary>
        public static HtmlToken[] GetHtmlTokens(string html)
        {
            List<HtmlToken> tokens = new List<HtmlToken>();
            int position = 0;
            while (position < html.Length)
            {
                int end;
                if (html[position] != '<')
                {
                    end = html.IndexOf('<', position);
                    if (end < 0) end = html.Length;
                }
                else if (string.CompareOrdinal(html, position, "<!--", 0, 4) == 0)
                {
                    end = html.IndexOf("-->", position + 4);
                    end = end < 0 ? html.Length : end + 3;
                }
                else
                {
                    end = EndOfTag(html, position);
                }
                tokens.Add(new HtmlToken(html.Substring(position, end - position), position));
                position = end;
            }
            return tokens.ToArray();
        }

        /// <summary>
        /// The index after the '>' that closes the tag starting at start; a '>' inside a quoted
        /// attribute value does not close it.
        /// </summary>
        private static int EndOfTag(string html, int start)
        {
            char quote = '\0';
            for (int i = start + 1; i < html.Length; i++)
            {
                char c = html[i];
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'')
                {
                    if (char.IsWhiteSpace(html[i - 1]) || html[i - 1] == '=') quote = c;
                }
                else if (c == '>')
                {
                    return i + 1;
                }
            }
            return html.Length;
        }

        public bool IsComment()
        {
            return this.tokenString.StartsWith("<!--");
        }
        public bool IsHtmlAnchor()
        {
            return this.TagName == "a";
        }
        public bool IsImg()
        {
            return this.TagName == "img";
        }
        public bool IsMetaRefreshTag()
        {
            return this.TagName == "meta" && this.GetAttribute("http-equiv").ToLower() == "refresh";
        }

        /// <summary>
        /// The lower case name of a start tag, String.Empty for text, comments and end tags.
        /// </summary>
        private string TagName
        {
            get
            {
                if (!this.tokenString.StartsWith("<") || this.IsComment()) return string.Empty;
                int end = 1;
                while (end < this.tokenString.Length && !IsNameEnd(this.tokenString[end])) end++;
                return this.tokenString.Substring(1, end - 1).ToLower();
            }
        }

        private static bool IsNameEnd(char c)
        {
            return char.IsWhiteSpace(c) || c == '>' || c == '/' || c == '=';
        }

        /// <summary>
        /// The value of the named attribute (any case), quoted with " or ' or unquoted;
        /// String.Empty when the token is no start tag or has no such attribute.
        /// </summary>
        public string GetAttribute(string name)
        {
            string tag = this.tokenString;
            int i = 1 + this.TagName.Length;
            if (i == 1) return string.Empty;
            while (i < tag.Length)
            {
                while (i < tag.Length && (char.IsWhiteSpace(tag[i]) || tag[i] == '/')) i++;
                int nameStart = i;
                while (i < tag.Length && !IsNameEnd(tag[i])) i++;
                string attributeName = tag.Substring(nameStart, i - nameStart);
                if (attributeName.Length == 0) break;
                while (i < tag.Length && char.IsWhiteSpace(tag[i])) i++;
                string value = string.Empty;
                if (i < tag.Length && tag[i] == '=')
                {
                    i++;
                    while (i < tag.Length && char.IsWhiteSpace(tag[i])) i++;
                    int valueStart;
                    int valueEnd;
                    if (i < tag.Length && (tag[i] == '"' || tag[i] == '\''))
                    {
                        valueStart = i + 1;
                        valueEnd = tag.IndexOf(tag[i], valueStart);
                        if (valueEnd < 0) valueEnd = tag.Length;
                        i = valueEnd + 1;
                    }
                    else
                    {
                        valueStart = i;
                        while (i < tag.Length && !char.IsWhiteSpace(tag[i]) && tag[i] != '>') i++;
                        valueEnd = i;
                    }
                    value = tag.Substring(valueStart, valueEnd - valueStart);
                }
                if (string.Compare(attributeName, name, StringComparison.OrdinalIgnoreCase) == 0) return value;
            }
            return string.Empty;
        }
    }
}
