using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <summary>
    /// Class that converts HTML to XHTML
    /// </summary>
    internal class XHTMLConverter
    {
        #region FSM_Constants

        /// <summary>
        /// Finite State Machine elements (states)
        /// </summary>
        private enum Elements
        {
            /// <summary>
            /// In text element
            /// </summary>
            Text,

            /// <summary>
            /// In open tag element
            /// </summary>
            Tag,

            /// <summary>
            /// In closing tag element
            /// </summary>
            ClosingTag,

            /// <summary>
            /// In attribute value element
            /// </summary>
            AttributeText,

            /// <summary>
            /// In CDATA script element
            /// </summary>
            Script,

            /// <summary>
            /// In closing CDATA element
            /// </summary>
            EndScript,

            /// <summary>
            /// In closing non-html element
            /// </summary>
            SpecialTag,

            /// <summary>
            /// In html comment element
            /// </summary>
            Comment,

            /// <summary>
            /// skipping the CDATA
            /// </summary>
            SkipCDATA,

            /// <summary>
            /// In entity element
            /// </summary>
            Entity,

            /// <summary>
            /// in decimal character reference element
            /// </summary>
            NamedEntity,

            /// <summary>
            /// in named entity element
            /// </summary>
            NumericEntity,

            /// <summary>
            /// in hexademical entity element
            /// </summary>
            HexaEntity,

            /// <summary>
            /// Till end of the tag
            /// </summary>
            TillGt,

            /// <summary>
            /// Till the next '"' or ''' character
            /// </summary>
            TillQuote,

            /// <summary>
            /// Till the end of the instruction "?>"
            /// </summary>
            TillInst,

            /// <summary>
            /// Checking if "?>" followes the last "?" char
            /// </summary>
            AndGt
        }

        #endregion 

        #region Private_Variables

        //Full html string
        private string inputHtml;

        /// <summary>
        /// Named entities for HTML markup, with coresponding char codes
        /// </summary>
        private Dictionary<string, int> charNamesAndCodes = new Dictionary<string, int>();

        /// <summary>
        /// Elements that can not have a colsing html tag. For detail see XHTML documentation: http://www.w3.org/TR/html4/index/elements.html
        /// </summary>
        private List<string> tags = new List<string>();

        /// <summary>
        /// Elements awhich if stand alone immediately close each other, for full list see: http://www.w3.org/TR/html4/index/elements.html
        /// </summary>
        private Dictionary<string, List<string>> singleTags = new Dictionary<string, List<string>>();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the XHTMLConverter using the html passed to it. This converter works with both fragmented html & a
        /// full html document
        /// </summary>
        /// <param name="html">An html document or a fragment</param>
        internal XHTMLConverter(string html)
        {
            inputHtml = ReadInputHtml(html);
        }

        #endregion

        #region Internal_Methods
        /// <summary>
        /// This fills the entity, void-tag and implicit-close tables. It runs at the start of
        /// Convert, before any character is scanned.
        /// </summary>
        internal void InitializeContstants()
        {
            // The keys are case-sensitive, so "Aacute" and "aacute" map to different code points.
            charNamesAndCodes.Add("AElig", 0xC6);
            charNamesAndCodes.Add("Aacute", 0xC1);
            charNamesAndCodes.Add("Acirc", 0xC2);
            charNamesAndCodes.Add("Agrave", 0xC0);
            charNamesAndCodes.Add("Alpha", 0x391);
            charNamesAndCodes.Add("Aring", 0xC5);
            charNamesAndCodes.Add("Atilde", 0xC3);
            charNamesAndCodes.Add("Auml", 0xC4);
            charNamesAndCodes.Add("Beta", 0x392);
            charNamesAndCodes.Add("Ccedil", 0xC7);
            charNamesAndCodes.Add("Chi", 0x3A7);
            charNamesAndCodes.Add("Dagger", 0x2021);
            charNamesAndCodes.Add("Delta", 0x394);
            charNamesAndCodes.Add("ETH", 0xD0);
            charNamesAndCodes.Add("Eacute", 0xC9);
            charNamesAndCodes.Add("Ecirc", 0xCA);
            charNamesAndCodes.Add("Egrave", 0xC8);
            charNamesAndCodes.Add("Epsilon", 0x395);
            charNamesAndCodes.Add("Eta", 0x397);
            charNamesAndCodes.Add("Euml", 0xCB);
            charNamesAndCodes.Add("Gamma", 0x393);
            charNamesAndCodes.Add("Iacute", 0xCD);
            charNamesAndCodes.Add("Icirc", 0xCE);
            charNamesAndCodes.Add("Igrave", 0xCC);
            charNamesAndCodes.Add("Iota", 0x399);
            charNamesAndCodes.Add("Iuml", 0xCF);
            charNamesAndCodes.Add("Kappa", 0x39A);
            charNamesAndCodes.Add("Lambda", 0x39B);
            charNamesAndCodes.Add("Mu", 0x39C);
            charNamesAndCodes.Add("Ntilde", 0xD1);
            charNamesAndCodes.Add("Nu", 0x39D);
            charNamesAndCodes.Add("OElig", 0x152);
            charNamesAndCodes.Add("Oacute", 0xD3);
            charNamesAndCodes.Add("Ocirc", 0xD4);
            charNamesAndCodes.Add("Ograve", 0xD2);
            charNamesAndCodes.Add("Omega", 0x3A9);
            charNamesAndCodes.Add("Omicron", 0x39F);
            charNamesAndCodes.Add("Oslash", 0xD8);
            charNamesAndCodes.Add("Otilde", 0xD5);
            charNamesAndCodes.Add("Ouml", 0xD6);
            charNamesAndCodes.Add("Phi", 0x3A6);
            charNamesAndCodes.Add("Pi", 0x3A0);
            charNamesAndCodes.Add("Prime", 0x2033);
            charNamesAndCodes.Add("Psi", 0x3A8);
            charNamesAndCodes.Add("Rho", 0x3A1);
            charNamesAndCodes.Add("Scaron", 0x160);
            charNamesAndCodes.Add("Sigma", 0x3A3);
            charNamesAndCodes.Add("THORN", 0xDE);
            charNamesAndCodes.Add("Tau", 0x3A4);
            charNamesAndCodes.Add("Theta", 0x398);
            charNamesAndCodes.Add("Uacute", 0xDA);
            charNamesAndCodes.Add("Ucirc", 0xDB);
            charNamesAndCodes.Add("Ugrave", 0xD9);
            charNamesAndCodes.Add("Upsilon", 0x3A5);
            charNamesAndCodes.Add("Uuml", 0xDC);
            charNamesAndCodes.Add("Xi", 0x39E);
            charNamesAndCodes.Add("Yacute", 0xDD);
            charNamesAndCodes.Add("Yuml", 0x178);
            charNamesAndCodes.Add("Zeta", 0x396);
            charNamesAndCodes.Add("aacute", 0xE1);
            charNamesAndCodes.Add("acirc", 0xE2);
            charNamesAndCodes.Add("acute", 0xB4);
            charNamesAndCodes.Add("aelig", 0xE6);
            charNamesAndCodes.Add("agrave", 0xE0);
            charNamesAndCodes.Add("alpha", 0x3B1);
            charNamesAndCodes.Add("and", 0x2227);
            charNamesAndCodes.Add("ang", 0x2220);
            charNamesAndCodes.Add("aring", 0xE5);
            charNamesAndCodes.Add("asymp", 0x2248);
            charNamesAndCodes.Add("atilde", 0xE3);
            charNamesAndCodes.Add("auml", 0xE4);
            charNamesAndCodes.Add("bdquo", 0x201E);
            charNamesAndCodes.Add("beta", 0x3B2);
            charNamesAndCodes.Add("brvbar", 0xA6);
            charNamesAndCodes.Add("bull", 0x2022);
            charNamesAndCodes.Add("cap", 0x2229);
            charNamesAndCodes.Add("ccedil", 0xE7);
            charNamesAndCodes.Add("cedil", 0xB8);
            charNamesAndCodes.Add("cent", 0xA2);
            charNamesAndCodes.Add("chi", 0x3C7);
            charNamesAndCodes.Add("circ", 0x2C6);
            charNamesAndCodes.Add("clubs", 0x2663);
            charNamesAndCodes.Add("cong", 0x2245);
            charNamesAndCodes.Add("copy", 0xA9);
            charNamesAndCodes.Add("crarr", 0x21B5);
            charNamesAndCodes.Add("cup", 0x222A);
            charNamesAndCodes.Add("curren", 0xA4);
            charNamesAndCodes.Add("dagger", 0x2020);
            charNamesAndCodes.Add("darr", 0x2193);
            charNamesAndCodes.Add("deg", 0xB0);
            charNamesAndCodes.Add("delta", 0x3B4);
            charNamesAndCodes.Add("diams", 0x2666);
            charNamesAndCodes.Add("divide", 0xF7);
            charNamesAndCodes.Add("eacute", 0xE9);
            charNamesAndCodes.Add("ecirc", 0xEA);
            charNamesAndCodes.Add("egrave", 0xE8);
            charNamesAndCodes.Add("empty", 0x2205);
            charNamesAndCodes.Add("emsp", 0x2003);
            charNamesAndCodes.Add("ensp", 0x2002);
            charNamesAndCodes.Add("epsilon", 0x3B5);
            charNamesAndCodes.Add("equiv", 0x2261);
            charNamesAndCodes.Add("eta", 0x3B7);
            charNamesAndCodes.Add("eth", 0xF0);
            charNamesAndCodes.Add("euml", 0xEB);
            charNamesAndCodes.Add("euro", 0x20AC);
            charNamesAndCodes.Add("exists", 0x2203);
            charNamesAndCodes.Add("fnof", 0x192);
            charNamesAndCodes.Add("forall", 0x2200);
            charNamesAndCodes.Add("frac12", 0xBD);
            charNamesAndCodes.Add("frac14", 0xBC);
            charNamesAndCodes.Add("frac34", 0xBE);
            charNamesAndCodes.Add("gamma", 0x3B3);
            charNamesAndCodes.Add("ge", 0x2265);
            charNamesAndCodes.Add("harr", 0x2194);
            charNamesAndCodes.Add("hearts", 0x2665);
            charNamesAndCodes.Add("hellip", 0x2026);
            charNamesAndCodes.Add("iacute", 0xED);
            charNamesAndCodes.Add("icirc", 0xEE);
            charNamesAndCodes.Add("iexcl", 0xA1);
            charNamesAndCodes.Add("igrave", 0xEC);
            charNamesAndCodes.Add("infin", 0x221E);
            charNamesAndCodes.Add("int", 0x222B);
            charNamesAndCodes.Add("iota", 0x3B9);
            charNamesAndCodes.Add("iquest", 0xBF);
            charNamesAndCodes.Add("isin", 0x2208);
            charNamesAndCodes.Add("iuml", 0xEF);
            charNamesAndCodes.Add("kappa", 0x3BA);
            charNamesAndCodes.Add("lambda", 0x3BB);
            charNamesAndCodes.Add("laquo", 0xAB);
            charNamesAndCodes.Add("larr", 0x2190);
            charNamesAndCodes.Add("lceil", 0x2308);
            charNamesAndCodes.Add("ldquo", 0x201C);
            charNamesAndCodes.Add("le", 0x2264);
            charNamesAndCodes.Add("lfloor", 0x230A);
            charNamesAndCodes.Add("lowast", 0x2217);
            charNamesAndCodes.Add("loz", 0x25CA);
            charNamesAndCodes.Add("lrm", 0x200E);
            charNamesAndCodes.Add("lsaquo", 0x2039);
            charNamesAndCodes.Add("lsquo", 0x2018);
            charNamesAndCodes.Add("macr", 0xAF);
            charNamesAndCodes.Add("mdash", 0x2014);
            charNamesAndCodes.Add("micro", 0xB5);
            charNamesAndCodes.Add("middot", 0xB7);
            charNamesAndCodes.Add("minus", 0x2212);
            charNamesAndCodes.Add("mu", 0x3BC);
            charNamesAndCodes.Add("nabla", 0x2207);
            charNamesAndCodes.Add("nbsp", 0xA0);
            charNamesAndCodes.Add("ndash", 0x2013);
            charNamesAndCodes.Add("ne", 0x2260);
            charNamesAndCodes.Add("ni", 0x220B);
            charNamesAndCodes.Add("not", 0xAC);
            charNamesAndCodes.Add("notin", 0x2209);
            charNamesAndCodes.Add("nsub", 0x2284);
            charNamesAndCodes.Add("ntilde", 0xF1);
            charNamesAndCodes.Add("nu", 0x3BD);
            charNamesAndCodes.Add("oacute", 0xF3);
            charNamesAndCodes.Add("ocirc", 0xF4);
            charNamesAndCodes.Add("oelig", 0x153);
            charNamesAndCodes.Add("ograve", 0xF2);
            charNamesAndCodes.Add("oline", 0x203E);
            charNamesAndCodes.Add("omega", 0x3C9);
            charNamesAndCodes.Add("omicron", 0x3BF);
            charNamesAndCodes.Add("oplus", 0x2295);
            charNamesAndCodes.Add("or", 0x2228);
            charNamesAndCodes.Add("ordf", 0xAA);
            charNamesAndCodes.Add("ordm", 0xBA);
            charNamesAndCodes.Add("oslash", 0xF8);
            charNamesAndCodes.Add("otilde", 0xF5);
            charNamesAndCodes.Add("otimes", 0x2297);
            charNamesAndCodes.Add("ouml", 0xF6);
            charNamesAndCodes.Add("para", 0xB6);
            charNamesAndCodes.Add("part", 0x2202);
            charNamesAndCodes.Add("permil", 0x2030);
            charNamesAndCodes.Add("perp", 0x22A5);
            charNamesAndCodes.Add("phi", 0x3C6);
            charNamesAndCodes.Add("pi", 0x3C0);
            charNamesAndCodes.Add("piv", 0x3D6);
            charNamesAndCodes.Add("plusmn", 0xB1);
            charNamesAndCodes.Add("pound", 0xA3);
            charNamesAndCodes.Add("prime", 0x2032);
            charNamesAndCodes.Add("prod", 0x220F);
            charNamesAndCodes.Add("prop", 0x221D);
            charNamesAndCodes.Add("psi", 0x3C8);
            charNamesAndCodes.Add("radic", 0x221A);
            charNamesAndCodes.Add("raquo", 0xBB);
            charNamesAndCodes.Add("rarr", 0x2192);
            charNamesAndCodes.Add("rceil", 0x2309);
            charNamesAndCodes.Add("rdquo", 0x201D);
            charNamesAndCodes.Add("reg", 0xAE);
            charNamesAndCodes.Add("rfloor", 0x230B);
            charNamesAndCodes.Add("rlm", 0x200F);
            charNamesAndCodes.Add("rsaquo", 0x203A);
            charNamesAndCodes.Add("rsquo", 0x2019);
            charNamesAndCodes.Add("sbquo", 0x201A);
            charNamesAndCodes.Add("scaron", 0x161);
            charNamesAndCodes.Add("sdot", 0x22C5);
            charNamesAndCodes.Add("sect", 0xA7);
            charNamesAndCodes.Add("shy", 0xAD);
            charNamesAndCodes.Add("sigma", 0x3C3);
            charNamesAndCodes.Add("sigmaf", 0x3C2);
            charNamesAndCodes.Add("sim", 0x223C);
            charNamesAndCodes.Add("spades", 0x2660);
            charNamesAndCodes.Add("sub", 0x2282);
            charNamesAndCodes.Add("sube", 0x2286);
            charNamesAndCodes.Add("sum", 0x2211);
            charNamesAndCodes.Add("sup", 0x2283);
            charNamesAndCodes.Add("sup1", 0xB9);
            charNamesAndCodes.Add("sup3", 0xB3);
            charNamesAndCodes.Add("supe", 0x2287);
            charNamesAndCodes.Add("szlig", 0xDF);
            charNamesAndCodes.Add("tau", 0x3C4);
            charNamesAndCodes.Add("there4", 0x2234);
            charNamesAndCodes.Add("theta", 0x3B8);
            charNamesAndCodes.Add("thetasym", 0x3D1);
            charNamesAndCodes.Add("thinsp", 0x2009);
            charNamesAndCodes.Add("thorn", 0xFE);
            charNamesAndCodes.Add("tilde", 0x2DC);
            charNamesAndCodes.Add("times", 0xD7);
            charNamesAndCodes.Add("trade", 0x2122);
            charNamesAndCodes.Add("uacute", 0xFA);
            charNamesAndCodes.Add("uarr", 0x2191);
            charNamesAndCodes.Add("ucirc", 0xFB);
            charNamesAndCodes.Add("ugrave", 0xF9);
            charNamesAndCodes.Add("uml", 0xA8);
            charNamesAndCodes.Add("sup2", 0xB2);
            charNamesAndCodes.Add("upsih", 0x3D2);
            charNamesAndCodes.Add("upsilon", 0x3C5);
            charNamesAndCodes.Add("uuml", 0xFC);
            charNamesAndCodes.Add("xi", 0x3BE);
            charNamesAndCodes.Add("yacute", 0xFD);
            charNamesAndCodes.Add("yen", 0xA5);
            charNamesAndCodes.Add("yuml", 0xFF);
            charNamesAndCodes.Add("zeta", 0x3B6);
            charNamesAndCodes.Add("zwj", 0x200D);
            charNamesAndCodes.Add("zwnj", 0x200C);

            // These void elements are always written self-closed, as in "<br/>", and are never
            // pushed onto startTags, so no end tag is ever generated for them.
            tags.Add("area");
            tags.Add("base");
            tags.Add("basefont");
            tags.Add("br");
            tags.Add("col");
            tags.Add("frame");
            tags.Add("hr");
            tags.Add("img");
            tags.Add("input");
            tags.Add("isindex");
            tags.Add("link");
            tags.Add("meta");
            tags.Add("param");

            // A key is a tag being opened. Its list holds tags that the new tag implicitly closes
            // when they are on top of the stack. For example, "<li>a<li>b" becomes
            // "<li>a</li><li>b". Only the top of the stack is checked, and at most one tag is
            // closed.
            singleTags["basefont"] = new List<string>();
            singleTags["basefont"].Add("basefont");

            singleTags["colgroup"] = new List<string>();
            singleTags["colgroup"].Add("colgroup");

            singleTags["dd"] = new List<string>();
            singleTags["dd"].Add("dd");

            singleTags["dt"] = new List<string>();
            singleTags["dt"].Add("dt");

            singleTags["li"] = new List<string>();
            singleTags["li"].Add("li");

            singleTags["p"] = new List<string>();
            singleTags["p"].Add("p");

            // The table sections close each other but not themselves.
            singleTags["thead"] = new List<string>();
            singleTags["thead"].Add("tbody");
            singleTags["thead"].Add("tfoot");

            singleTags["tbody"] = new List<string>();
            singleTags["tbody"].Add("thead");
            singleTags["tbody"].Add("tfoot");

            singleTags["tfoot"] = new List<string>();
            singleTags["tfoot"].Add("thead");
            singleTags["tfoot"].Add("tbody");

            singleTags["th"] = new List<string>();
            singleTags["th"].Add("th");
            singleTags["th"].Add("td");

            singleTags["td"] = new List<string>();
            singleTags["td"].Add("th");
            singleTags["td"].Add("td");

            singleTags["tr"] = new List<string>();
            singleTags["tr"].Add("tr");
        }

        /// <summary>
        /// Convert HTML bold the document into XHTML. Makes use of finite finate state machine algorithm
        /// </summary>
        /// <returns>XHTML styled document</returns>
        public string Convert()
        {
            // The lookup tables must be filled before the scan loop reads them.
            this.InitializeContstants();
            

            string result = String.Empty;
            string html = inputHtml;
            string input = string.Empty;
            string attributeValue = string.Empty;

            string processed = string.Empty;
            string attributeName = string.Empty;
            string attributes = string.Empty;

            string tagName = string.Empty;
            string tempString = string.Empty;

            int length = html.Length;
            Elements elem = Elements.Text;
            Elements prevElem = elem;

            // startTags holds the open elements in nesting order. Its top is the innermost
            // element, and whatever remains at the end is closed in reverse order.
            Stack<string> startTags = new Stack<string>();
            List<string> attributeNames = new List<string>();

            int entvalue = 0;
            // attributeLength is the quote character that ends the current attribute value. A
            // space means the value is unquoted and ends at whitespace.
            char attributeLength = '"';
            // prev and prev2 keep the last two characters. They are used to detect "<!", "</",
            // "--" and "]]" across iterations.
            char prev = ' ';
            char prev2 = ' ';
            char ch = ' ';

            //main loop
            for (int i = 0; i < length; ++i)
            {
                // Flushing into result every 10 KB keeps processed short, so each append copies at
                // most about 10 KB instead of the whole output so far.
                if (processed.Length > 10 * 1024)
                {
                    result += processed;
                    processed = String.Empty;
                }
                ch = html[i];

                switch (elem)
                {
                    case Elements.Text:
                        ParseOpeningChar(ref input, ref tagName, ref attributeName, ref attributes, ref processed, 
                            ref elem, ref prevElem, startTags, attributeNames, ref entvalue, ch);
                        
                        break;

                    case Elements.Tag:
                        ParseTagElement(ref input, ref tagName, ref attributeName, ref attributes, ref processed, 
                            ref tempString, ref elem, startTags, ref prev, ch);
                        break;

                    case Elements.ClosingTag:
                        if (ch == '>')
                        {
                            //close tag
                            ParsingClosingTag(ref input, ref processed, ref elem, startTags);
                        }
                        else if (char.IsWhiteSpace(ch))
                        {
                        }
                        else
                        {
                            tempString = string.Concat(ch);
                            // A closing-tag name keeps only letters and digits. Runs of other
                            // characters become one '_', unless the name so far is exactly "_".
                            input += Char.IsLetterOrDigit(ch) ? tempString : input != "_" ? "_" : "";
                        }
                        break;

                    case Elements.AttributeText:
                        ParseAttributeText(ref input, ref tagName, ref attributeName, ref attributes, ref processed, 
                            ref attributeValue, ref tempString, ref elem, ref prevElem, startTags, attributeNames, 
                            ref entvalue, attributeLength, ref prev, ref prev2, ch);
                        break;

                    case Elements.Script:   //a CDATA section
                        if (ch == '/' && prev == '<')
                        {
                            elem = Elements.EndScript;
                            input = "";
                        }
                        else if (ch == '[' && prev2 == '<' && prev == '!')
                        {
                            elem = Elements.SkipCDATA;
                            // The "<!" was already copied into processed by the Script state.
                            // Seeding input with "<![" lets the prefix test below continue from
                            // the fourth character.
                            input = "<![";
                        }
                        else
                        {
                            if (ch == '>' && prev == ']' && prev2 == ']')
                            {
                                //remove ]]> from the end
                                ch = processed[processed.Length - 3];
                                // A "]]>" typed inside a script body is removed here, because the
                                // converter writes its own "]]>" at the closing script tag and a
                                // second one would end the CDATA section early.
                                processed = processed.Substring(0, processed.Length - 4);
                            }
                            processed += ch;
                            prev2 = prev;
                            prev = ch;
                        }
                        break;

                    case Elements.EndScript:   //The end of the CADATA section
                        // The closing script name is matched without regard to case, so
                        // "</SCRIPT>" also ends the CDATA section.
                        if (ch == '>' && input.ToLower() == "script")   //end of CDATA
                        {
                            // The '<' of "</script" was already copied into processed by the
                            // Script state, so it is removed before "]]></script>" is appended.
                            // For example, body "x<" becomes "x]]></script>".
                            processed = processed.Substring(0, processed.Length - 1);
                            processed += "]]></script>";   //place an ending ]]> in order to end the CDATA
                            elem = Elements.Text;
                        }
                        else
                        {
                            input += ch;
                            // A prefix match lets "</scr" keep waiting, while "</scx" is written
                            // back into the script body unchanged and scanning of the script goes
                            // on.
                            if ("script".StartsWith(input.ToLower()))
                            {
                                //still reading the closing tag name, do not concat it to processed yet
                            }
                            else
                            {
                                processed += "/" + input;
                                prev = ch;
                                elem = Elements.Script;
                            }
                        }
                        break;

                    case Elements.SpecialTag:
                        if (ch == '-')
                        {
                            if (prev == '-')
                            {
                                elem = Elements.Comment;
                                // Resetting prev2 stops the dashes of "<!--" from being counted
                                // toward the closing "-->".
                                prev2 = ' ';
                            }
                            else
                            {
                                prev = ch;
                            }
                        }
                        else
                        {
                            // Any "<!" that does not start a comment, such as a doctype, is
                            // dropped up to the next '>'.
                            elem = Elements.TillGt; //skipping till gt (special tags, other than comment)
                        }
                        break;

                    case Elements.Comment:
                        if (ch == '>' && prev == '-' && prev2 == '-')   //end of the comment
                        {
                            elem = Elements.Text;
                        }
                        else
                        {
                            prev2 = prev;
                            prev = ch;
                        }
                        break;

                    case Elements.SkipCDATA:
                        if (input == "<![CDATA[")
                        {
                            // A complete "<![CDATA[" inside a script is not copied, because the
                            // converter already opened its own CDATA section after the script
                            // start tag.
                            result += processed;
                            processed = result.Substring(0, result.Length - 2);
                            result = String.Empty;
                            prev2 = ' ';
                            prev = ' ';
                            elem = Elements.Script;
                            --i;
                        }
                        else
                        {
                            input += ch;
                            if ("<![CDATA[".StartsWith(input))
                            {
                                //do nothing - still reading the CDATA start, do not concat it to processed yet
                            }
                            else
                            {
                                processed += input.Substring(2);
                                prev2 = ' ';
                                prev = ch;
                                elem = Elements.Script;
                            }
                        }
                        break;

                    case Elements.Entity:   //entities like: &amp; and &#34;
                        if (ch == '#')
                        {
                            // After "&#" the digits are read by the NamedEntity state.
                            elem = Elements.NamedEntity;
                        }
                        else if (!Char.IsLetter(ch))
                        {
                            // A bare '&' (as in "a & b") stands for itself. The character after
                            // it is parsed again in the state the '&' was met in.
                            if (prevElem == Elements.Text)
                            {
                                processed += "&amp;"; //append
                            }
                            else
                            {
                                attributeValue += "&amp;"; //append
                            }
                            elem = prevElem;
                            --i;
                        }
                        else
                        {
                            input += ch;
                            // The lookahead sends lt, gt, amp, quot and apos to NumericEntity,
                            // where they are kept as named references. Any other name also goes
                            // to NumericEntity and is looked up. The first character of the name
                            // is already in input.
                            if (i + 2 < length)
                            {
                                if (ch == 'l' || ch == 'g')
                                {
                                    if (html[i + 1] == 't' && html[i + 2] == ';')
                                    {
                                        elem = Elements.NumericEntity;
                                        // The continue statement skips nothing else in this
                                        // iteration. It is used only to leave the switch early
                                        // with the new state.
                                        continue;
                                    }
                                }
                                if (i + 3 < length)
                                {
                                    if (ch == 'a' && html[i + 1] == 'm' && html[i + 2] == 'p' && html[i + 3] == ';')
                                    {
                                        elem = Elements.NumericEntity;
                                        continue;
                                    }
                                    if (i + 4 < length && html[i + 4] == ';')
                                    {
                                        if ((ch == 'q' && html[i + 1] == 'u' && html[i + 2] == 'o' && html[i + 3] == 't') ||
                                            (ch == 'a' && html[i + 1] == 'p' && html[i + 2] == 'o' && html[i + 3] == 's'))
                                        {
                                            elem = Elements.NumericEntity;
                                            continue;
                                        }
                                    }
                                }
                            }
                            elem = Elements.NumericEntity;
                        }
                        break;

                    case Elements.NamedEntity:
                        // An 'x' or 'X' right after "&#" switches to hexadecimal reading.
                        if (ch == 'x' || ch == 'X')
                        {
                            elem = Elements.HexaEntity;
                        }
                        else if (ch == ';')
                        {
                            tempString = string.Concat("&#", entvalue, ";");
                            // prevElem records whether the entity began in text or inside an
                            // attribute value. That decides which buffer receives the reference.
                            if (prevElem == Elements.Text)
                            {
                                processed += tempString; //append
                            }
                            else
                            {
                                attributeValue += tempString; //append
                            }
                            elem = prevElem;
                        }
                        else
                        {
                            // Digits accumulate in base ten. For "&#169;" the value goes 1, 16,
                            // 169, and the output is "&#169;".
                            entvalue = entvalue * 10 + ch - '0';
                        }
                        break;

                    case Elements.HexaEntity:   //hexadecimal entities like &#x22;
                        if (ch == ';')
                        {
                            tempString = string.Concat("&#", entvalue, ";");
                            if (prevElem == Elements.Text)
                            {
                                processed += tempString; //append
                            }
                            else
                            {
                                attributeValue += tempString; //append
                            }
                            elem = prevElem;
                        }
                        else
                        {
                            // Hex digits accumulate in base sixteen, and the reference is always
                            // written back in decimal. For "&#x2F;" the value goes 2, then 47, and
                            // the output is "&#47;".
                            entvalue = entvalue * 16 + (Char.IsDigit(ch) ? ch - '0' : Char.ToUpper(ch) - 'A' + 10);   //Char.ToUpper to do uppercase a letter
                        }
                        break;

                    case Elements.NumericEntity:   //named entities like &amp;
                        if (ch == ';')
                        {
                            ParsingNumericEntity(ref input, ref processed, ref attributeValue, ref elem, prevElem, ref entvalue);
                        }
                        else if (!char.IsLetterOrDigit(ch) || input.Length > 6)
                        {
                            tempString = "&amp;" + input;  //the & stands for itseld, return it into content
                            input = "";
                            if (prevElem == Elements.Text)
                            {
                                processed += tempString; //append
                            }
                            else
                            {
                                attributeValue += tempString; //append
                            }
                            elem = prevElem;
                            // Stepping back one position makes the terminating character be parsed
                            // again in the state the entity began in. For "&copy x", the space
                            // after "&amp;copy" is then handled as ordinary text.
                            --i;
                        }
                        else
                        {
                            input += ch;
                        }
                        break;

                    case Elements.TillInst:     //skipping a processing "<?" instruction until the next ">" character
                        if (ch == '?')
                        {
                            elem = Elements.AndGt;
                        }
                        break;

                    case Elements.AndGt:    //checking if ">" followes a "?" character. If not then reset the elemeent to Elements.TillInst
                        if (ch == '>')
                        {
                            elem = Elements.Text;
                        }
                        else
                        {
                            // A '?' that is not followed by '>' does not end the instruction, and
                            // skipping goes on.
                            elem = Elements.TillInst;
                        }
                        break;

                    case Elements.TillGt:   //rest of unsupported tags (like processing instructtions)
                        if (ch == '>')
                            elem = Elements.Text;
                        break;

                    case Elements.TillQuote:    //skiping empty space
                        if (!Char.IsWhiteSpace(ch))
                        {
                            ParseTillQuote(ref tagName, attributeName, ref attributes, ref processed, ref attributeValue, 
                                ref elem, startTags, ref attributeLength, ch);
                        }
                        break;
                }
            }

            //check dangling start tags
            while (startTags.Count != 0)
            {
                // Popping closes the still-open elements innermost first, so the output nests
                // correctly. "<p><b>x" ends as "<html><p><b>x</b></p></html>".
                processed += "</" + startTags.Pop() + ">";
            }

            result += processed;

            return result;
        }

        #endregion Internal_Methods

        #region Private_Methods

        /// <summary>
        /// Reads the HTML that is to be converted
        /// </summary>
        /// <returns>The HTML content</returns>
        private static string ReadInputHtml(string html)
        {
            string str = html;

            return str;
        }

        #region FSM_Methods

        /// <summary>
        /// Handles Elements.TillQuote and will set the format of the attribute
        /// </summary>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributeName">The name of the attribute that will be applied to the tag</param>
        /// <param name="attributes">A string containing the full list of attributes</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="attributeValue">Two meanings: 1. Called as input in the method: The value of the attribute, 2. Called as output: value determed by the assigned char</param>
        /// <param name="element">The current element</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        /// <param name="attributeLength">indicator of the length of the attribute value, possible values: ' ', '"', '\'' </param>
        /// <param name="ch">The char that is being processed</param>
        private void ParseTillQuote(ref string tagName, string attributeName, ref string attributes, ref string processed, 
            ref string attributeValue, ref Elements element, Stack<string> startTags, ref char attributeLength, char ch)
        {
            // A quote opens a quoted value. The matching quote, and no other character, ends it in
            // ParseAttributeText.
            if (ch == '"' || ch == '\'')
            {
                //string start
                attributeLength = ch;
                attributeValue = "";
                element = Elements.AttributeText;
            }
            else if ((ch == '/' || ch == '>') && attributeName != "")  //string value in an attribute
            {
                // "name=" directly followed by '/' or '>' is written as name="name", and the tag
                // is then finished as below.
                attributes += " " + attributeName + "=\"" + attributeName + "\"";
                ParseTillQuote(ref tagName, "", ref attributes, ref processed, ref attributeValue,
                    ref element, startTags, ref attributeLength, ch);
            }
            else if (ch == '/')//unvalid attribute, quotation is missed or tags are uncorectly sedenat
            {
                ParsingDocumentMainTag("", ref tagName, attributes, ref processed, ref element, startTags);
            }
            else if (ch == '>')
            {
                //=>unvalid attribute, quotation is missed or tags are uncorectly sedenat

                tagName = tagName.ToLower();

                //we must automatically add <html> tag if missing
                if (tagName != "html" && startTags.Count == 0)
                {
                    processed += "<html>";
                    startTags.Push("html");
                }

                string lastTag;
                if (singleTags.ContainsKey(tagName) && startTags.Count > 0)
                {
                    lastTag = startTags.Peek();
                    if (singleTags[tagName].Contains(lastTag))
                    {
                        startTags.Pop();
                        processed += "</" + lastTag + ">";
                    }
                }
                if (tags.Contains(tagName))
                {
                    processed += "<" + tagName + attributes + "/>";
                    element = Elements.Text;
                }
                else
                {
                    startTags.Push(tagName);
                    processed += "<" + tagName + attributes + ">";
                    if (tagName == "script")
                    {
                        processed += "<![CDATA[";
                        startTags.Pop();
                        element = Elements.Script;//handling of embedded code
                    }
                    else
                    {
                        element = Elements.Text;
                    }
                }
            }
            else
            {
                //do not skip first char in the attribute value
                attributeLength = ' ';
                attributeValue = ch + "";
                element = Elements.AttributeText;
            }
        }

        /// <summary>
        /// Handles Elements.AttributeText and will set the format of the attribute
        /// </summary>
        /// <param name="id">The text collected so far for the current name or entity</param>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributeName">The name of the attribute that will be applied to the tag</param>
        /// <param name="attributes">A string containing the full list of attributes</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="attributeValue">Two meanings: 1. Called as input in the method: The value of the attribute, 2. Called as output: value determed by the assigned char</param>
        /// <param name="charOrDigit">A parameter passed by reference that can have two meanings</param>
        /// <param name="element">The current element</param>
        /// <param name="prevElement">A string containing the previous element that was being processed</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        /// <param name="attributeNames">The name of the attribute</param>
        /// <param name="entvalue">The value of the character entiy</param>
        /// <param name="attributeLength">indicator of the length of the attribute value, possible values: ' ', '"', '\'' </param>
        /// <param name="prev">The previous char being processed</param>
        /// <param name="prevPrev">The second previous char being processed, equals to the previous char if there is not prev prev char</param>
        /// <param name="ch">The char that is being processed</param>
        private void ParseAttributeText(ref string id, ref string tagName, ref string attributeName, ref string attributes, 
            ref string processed, ref string attributeValue, ref string charOrDigit, ref Elements element, ref Elements prevElement,
            Stack<string> startTags, List<string> attributeNames, ref int entvalue, char attributeLength, ref char prev, ref char prevPrev, char ch)
        {
            // A quoted value ends only at its own quote character. An unquoted value also ends at
            // whitespace.
            if (ch == attributeLength || (char.IsWhiteSpace(ch) && attributeLength == ' '))
            {
                //string end or attribute end for the case <SELECT selected>?
                if (!attributeNames.Contains(attributeName))
                {
                    attributeNames.Add(attributeName);
                    attributes += " " + attributeName + "=\"" + attributeValue + "\"";
                }
                attributeName = "";
                element = Elements.Tag;
            }
            else if (attributeLength == ' ' && ch == '>')
            {
                tagName = tagName.ToLower();

                //we must automatically add <html> tag if missing
                if (tagName != "html" && startTags.Count == 0)
                {
                    processed += "<html>";
                    startTags.Push("html");
                }
                string lastTag;
                if (singleTags.ContainsKey(tagName) && startTags.Count > 0)
                {
                    lastTag = startTags.Peek();
                    if (singleTags[tagName].Contains(lastTag))
                    {
                        startTags.Pop();
                        processed += "</" + lastTag + ">";
                    }
                }
                //if value for DEFAULT/SELECTED/CHECKED and the likes is missing then
                //define: checked="checked"
                if (!attributeNames.Contains(attributeName))
                {
                    int valueLength = attributeValue.Length;

                    // In an unquoted value, a '/' right before '>' is taken as the self-closing
                    // mark and removed. src=a.xml/> gives src="a.xml".
                    if (valueLength > 0 && attributeValue[valueLength - 1] == '/')  //for case <XML id="xxx" src="MyXml.xml" />
                    {
                        attributeValue = attributeValue.Substring(0, valueLength - 1);
                    }

                    attributeNames.Add(attributeName);
                    attributes += " " + attributeName + "=\"" + attributeValue + "\"";
                }
                attributeName = "";
                if (tags.Contains(tagName))
                {
                    processed += "<" + tagName + attributes + "/>";
                    element = Elements.Text;
                }
                else
                {
                    startTags.Push(tagName);
                    processed += "<" + tagName + attributes + ">";
                    if (tagName == "script")
                    {
                        processed += "<![CDATA[";
                        startTags.Pop();
                        // Clearing prev and prevPrev stops characters read before the tag from
                        // matching "</" or "]]>" inside the script body.
                        prev = ' ';
                        prevPrev = ' ';
                        element = Elements.Script;//handle embedded code because trailing script like:
                                                //...asp:</body></html> creates an error
                    }
                    else
                    {
                        element = Elements.Text;
                    }
                }
            }
            else if (ch == '&')
            {
                id = "";
                entvalue = 0;
                // prevElement tells the entity states to append the reference to attributeValue
                // rather than to processed.
                prevElement = element;
                element = Elements.Entity;
            }
            else
            {
                charOrDigit = string.Concat(ch);
                // A quote of the other kind inside a quoted value is escaped, so the value can
                // always be written between double quotes.
                attributeValue += ch == '\'' ? "&apos;" : ch == '"' ? "&quot;" : charOrDigit; 
            }
        }

        /// <summary>
        /// Handles Elements.Tag and will set the format of the attribute
        /// </summary>
        /// <param name="id">The text collected so far for the current name or entity</param>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributeName">The name of the attribute that will be applied to the tag</param>
        /// <param name="attributes">A string containing the full list of attributes</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="charOrDigit">A parameter passed by reference that can have two meanings</param>
        /// <param name="element">The current element</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        /// <param name="prev">The previous char being processed</param>
        /// <param name="ch">The char that is being processed</param>
        private void ParseTagElement(ref string id, ref string tagName, ref string attributeName, ref string attributes, 
            ref string processed, ref string charOrDigit, ref Elements element, Stack<string> startTags, ref char prev, char ch)
        {
            if (ch == '?' && tagName == "")
            {
                element = Elements.TillInst;
            }
            else if (ch == '!' && tagName == "")//special tags (other than comment)
            {
                // Resetting prev means "<!--" needs two new dashes before the Comment state
                // starts.
                element = Elements.SpecialTag;
                prev = ' ';
            }
            else if (ch == '/' && id == "" && tagName == "") //closing tag
            {
                element = Elements.ClosingTag;
                id = "";
            }
            else if (Char.IsWhiteSpace(ch))
            {
                HandleEmptyStrings(ref id, ref tagName, ref attributeName);
            }
            else if (ch == '=')
            {
                // An id equal to "_" came only from invalid characters, so it is not taken as an
                // attribute name.
                if (attributeName == "" && id != "_")  //set property name
                {
                    attributeName = id.ToLower();
                    id = "";
                }
                element = Elements.TillQuote;
            }
            else if (ch == '/' && (tagName != "" || id != ""))//unvalid attribute, quotation is missed or tags are uncorectly sedenat
            {
                // A '/' after the tag name writes the element self-closed, even for a non-void
                // tag, and then skips to the closing '>'.
                ParsingDocumentMainTag(id, ref tagName, attributes, ref processed, ref element, startTags);
            }
            else if (ch == '>')
            {
                //unvalid attribute, quotation is missed or tags are uncorectly sedenat

                if (tagName == "" && id != "")
                {
                    // For a bare "<div>" the name was never ended by whitespace, so the collected
                    // id becomes the tag name here.
                    tagName = id;
                }
                // With no tag name, as in "<>", nothing is written and the state stays Tag.
                if (tagName != "")  //must have valid starting tag
                {
                    tagName = tagName.ToLower();

                    //we must automatically add <html> tag if missing
                    if (tagName != "html" && startTags.Count == 0)
                    {
                        processed += "<html>";
                        startTags.Push("html");
                    }

                    string lastTag;
                    if (singleTags.ContainsKey(tagName) && startTags.Count > 0)
                    {
                        lastTag = startTags.Peek();
                        if (singleTags[tagName].Contains(lastTag))
                        {
                            startTags.Pop();
                            processed += "</" + lastTag + ">";
                        }
                    }

                    if (tags.Contains(tagName))
                    {
                        processed += "<" + tagName.ToLower() + attributes + "/>";
                        element = Elements.Text;
                    }
                    else
                    {
                        startTags.Push(tagName);
                        processed += "<" + tagName + attributes + ">";
                        // A script tag is pushed and then popped right away, so its end tag is
                        // written by the EndScript state and never by the stack.
                        if (tagName == "script")
                        {
                            processed += "<![CDATA[";
                            startTags.Pop();
                            element = Elements.Script;//handling of embedded code
                        }
                        else
                        {
                            element = Elements.Text;
                        }
                    }
                }
            }
            else
            {
                if (attributeName != "")
                {
                    // An attribute with no value that is followed by another name gets the
                    // minimized form name="name", as in checked="checked".
                    attributes += " " + attributeName + "=\"" + attributeName + "\"";
                    attributeName = "";
                    id += ch;
                }
                else if (tagName == "")
                {
                    charOrDigit = string.Concat(ch);
                    // A tag name keeps letters, digits and '-'. Other characters become '_',
                    // unless the name so far is exactly "_".
                    id += Char.IsLetterOrDigit(ch) ? charOrDigit : ch == '-' ? "-" : id != "_" ? "_" : "";
                }
                else
                {
                    id += ch;
                }
            }
        }

        /// <summary>
        /// Handles Elements.NumericEntity and will set the format of the attribute
        /// </summary>
        /// <param name="id">The name of the entity being processed</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="attributeValue">Two meanings: 1. Called as input in the method: The value of the attribute, 2. Called as output: value determed by the assigned char</param>
        /// <param name="element">The current element</param>
        /// <param name="prevElement">A string containing the previous element that was being processed</param>
        /// <param name="entvalue">The value of the character entiy</param>
        private void ParsingNumericEntity(ref string id, ref string processed, ref string attributeValue, ref Elements element, Elements prevElement, ref int entvalue)
        {
            string s;
            string name = id;
            id = id.ToLower();
            // These five names are predefined in XML, so they stay as named references and need no
            // lookup.
            if (id == "amp" || id == "lt" || id == "gt" || id == "quot" || id == "apos")  //these chars are named a bit different
            {
                s = "&" + id + ";";
                id = "";
                if (prevElement == Elements.Text)
                {
                    processed += s; //append
                }
                else
                {
                    attributeValue += s; //append
                }
                element = prevElement;
            }
            else
            {
                //convert from char names to the appropriate character codes and append it to the output string
                // end of numeric entity
                // The table is case-sensitive ("Eacute" is not "eacute"), so the name is looked up
                // as written first. A name the table does not know is kept as text.
                if (charNamesAndCodes.TryGetValue(name, out entvalue) || charNamesAndCodes.TryGetValue(id, out entvalue))
                {
                    s = "&#" + entvalue + ";";
                }
                else
                {
                    s = "&amp;" + name + ";";
                }
                id = "";
                if (prevElement == Elements.Text)
                {
                    processed += s; //append
                }
                else
                {
                    attributeValue += s; //append
                }
                element = prevElement;
            }
        }

        /// <summary>
        /// Handles Elements.ClosingTag and will set the format of the attribute
        /// </summary>
        /// <param name="id">The name of the tag being closed</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="element">The current element</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        private static void ParsingClosingTag(ref string id, ref string processed, ref Elements element, Stack<string> startTags)
        {
            string lastTag;
            id = id.ToLower();
            // Checking Contains first guarantees that the pop loop finds id before the stack runs
            // out. Every element opened inside id is closed first. A closing tag with no matching
            // open tag is dropped.
            if (startTags.Contains(id))
            {
                while ((lastTag = startTags.Pop()) != id)
                {
                    processed += "</" + lastTag + ">";
                }
                processed += "</" + id + ">";
            }
            else //not contains
            {
                //we must automatically add <html> tag if missing
                if (id != "html" && startTags.Count == 0)
                {
                    processed += "<html>";
                    startTags.Push("html");
                }
            }
            element = Elements.Text;
        }

        /// <summary>
        /// Handles Elements.Tag and, more partisulary, html tags
        /// </summary>
        /// <param name="id">The text collected so far for the current tag name</param>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributes">A string containing the full list of attributes</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="element">The current element</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        private void ParsingDocumentMainTag(string id, ref string tagName, string attributes, ref string processed, ref Elements element, Stack<string> startTags)
        {
            if (tagName == "")
            {
                tagName = id;
            }
            tagName = tagName.ToLower();

            //we must automatically add <html> tag if missing
            if (tagName != "html" && startTags.Count == 0)
            {
                processed += "<html>";
                startTags.Push("html");
            }

            string lastTag;
            if (singleTags.ContainsKey(tagName) && startTags.Count > 0)
            {
                lastTag = startTags.Peek();
                if (singleTags[tagName].Contains(lastTag))
                {
                    startTags.Pop();
                    processed += "</" + lastTag + ">";
                }
            }
            processed += "<" + tagName + attributes + "/>";
            // Everything up to '>' is skipped, because the element has already been written.
            element = Elements.TillGt;
        }

        /// <summary>
        /// Handles Elements.Tag and Elements.AttributeText. Sets the tag name and attribute name based off
        /// of an id and tag name or attribute value.
        /// </summary>
        /// <param name="id">The text collected so far for the current name</param>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributeName">The name of the attribute that will be applied to the tag</param>
        private static void HandleEmptyStrings(ref string id, ref string tagName, ref string attributeName)
        {
            if (!string.IsNullOrEmpty(id))
            {
                // The first completed word becomes the tag name, and the next one becomes the
                // attribute name. A lone "_" is ignored as a name.
                if (tagName == "" && id != "_")
                {
                    tagName = id;
                    id = "";
                }
                else if (attributeName == "" && id != "_")  //set property name
                {
                    attributeName = id.ToLower();
                    id = "";
                }
            }
        }

        /// <summary>
        /// Handles Elements.Text and will determine what the opening character is. If the char is less than,
        /// the method will reset strings and set the initial element to Tag. Otherwise the output html will have
        /// the char appended it it.
        /// </summary>
        /// <param name="id">The text collected so far for the current name or entity</param>
        /// <param name="tagName">The tag name of the current tag</param>
        /// <param name="attributeName">The name of the attribute that will be applied to the tag</param>
        /// <param name="attributes">A string containing the full list of attributes</param>
        /// <param name="processed">A string containing the current state of the output html</param>
        /// <param name="element">The current element</param>
        /// <param name="prevElement">A string containing the previous element that was being processed</param>
        /// <param name="startTags">A stack of all starting tages that need to be closed at the end of the html or temporarly to start other tags</param>
        /// <param name="attributeNames">The name of the attribute</param>
        /// <param name="entvalue">The value of the character entiy</param>
        /// <param name="ch">The char that is being processed</param>
        private static void ParseOpeningChar(ref string id, ref string tagName, ref string attributeName, ref string attributes, 
            ref string processed, ref Elements element, ref Elements prevElement, Stack<string> startTags, List<string> attributeNames, 
            ref int entvalue, char ch)
        {
            if (ch == '<')
            {
                //start of tag
                id = "";
                tagName = "";
                attributeName = "";
                attributes = "";
                // The attribute-name list applies to one tag only, so it is cleared at every '<'.
                attributeNames.Clear();
                element = Elements.Tag;
            }
            else
            {
                // Any non-whitespace text before the first tag opens the html root. Leading
                // whitespace is copied as it is and opens nothing.
                if (!char.IsWhiteSpace(ch))
                {
                    if (startTags.Count == 0)
                    {
                        processed += "<html>";
                        startTags.Push("html");
                    }
                }
                if (ch == '&')
                {
                    id = "";
                    entvalue = 0;
                    prevElement = element;
                    element = Elements.Entity;
                }
                else
                {
                    processed += ch;
                }
            }
        }

        #endregion
        #endregion Private_Methods
    }
}
