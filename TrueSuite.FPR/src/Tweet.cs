/*
 * Holds one tweet's creation text, thumbnail, user name and text. ApproximateTime rebuilds a
 * display time from CreatedAt's space-separated fields. ToString gives a short one-line preview
 * with that time on the next line.
 */
using System;
using System.Xml.Serialization;
using System.Windows;

using TrueSuite.TBAUtilities;
using TrueSuite.WLO;

namespace TrueSuite.FPR
{
    class Tweet
    {
        public string CreatedAt
        {
            get;
            set;
        }
        public string ThumbNail
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string ApproximateTime
        {
            get
            {
                string time = string.Empty;
                try
                {
                    // With six or more parts p0..p5 the result is "p1 p2, p5 p3". Fewer parts
                    // return CreatedAt unchanged, and an empty value returns empty. A null
                    // CreatedAt throws, is caught, and also returns empty.
                    if (CreatedAt.Length > 0)
                    {
                        string[] elements = CreatedAt.Split(' ');
                        if (elements.Length >= 6 )
                        {
                            time = string.Format("{0} {1}, {2} {3}", elements[1], elements[2], elements[5], elements[3]);
                        }
                        else
                        {
                            time = CreatedAt;
                        }
                    }
                }
                catch( Exception excpt )
                {
                    string m = excpt.Message;
                }
                return time;
            }
        }

        public override string ToString( )
        {
            // Text must be at least 15 characters long. Shorter or null Text makes this call
            // throw, and nothing here catches it.
            return string.Format( "{0} : {1}...{2}[{3}]", UserName, Text.Substring(0,15), Environment.NewLine, ApproximateTime );
        }
    }
}
