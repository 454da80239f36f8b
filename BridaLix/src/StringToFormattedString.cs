/*
 * Turns message text into a FormattedString in which web links become tappable, underlined blue
 * spans. URLs found by a regex are wrapped in '|' marks, the text is split on that mark, and each
 * piece becomes a span. Pieces that IsUrl accepts get a tap gesture bound to
 * MessagesViewViewModel.LinkCommand, with the link as the parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BridaLix
{
    public class StringToFormattedString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			string text = value.ToString();
			FormattedString formattedString = new FormattedString();
			List<string> toList = new List<string>();

			///Filtra para detectar urls
            Regex regex = new Regex(@"\b(?:https?://|www\.)\S+\b", RegexOptions.Compiled | RegexOptions.IgnoreCase); 

            foreach (Match urlMatch in regex.Matches(text))
			{
                text = text.Replace(urlMatch.ToString(), string.Format("|{0}|", urlMatch));
            }

            var textToArray = text.Split('|');
            foreach (var s in textToArray)
            {
                Span newSpan = new Span();
                
                //revisa si es url
                if (IsUrl(s))                    
                {
                    newSpan.Text = s;
                    newSpan.TextColor = Color.Blue;
                    newSpan.TextDecorations = TextDecorations.Underline;

                    var g = new TapGestureRecognizer();
                    g.Command = MessagesViewViewModel.LinkCommand;
                    g.CommandParameter = s;
                    newSpan.GestureRecognizers.Add(g);
                }
                else{
                    newSpan.Text = s;
                }

                formattedString.Spans.Add(newSpan);
            }

			return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks the piece by substring after lowercasing it: any piece that contains "www",
        /// "https" or "http" anywhere counts as a link.
        /// </summary>
        private bool IsUrl(string text)
        {
            bool isUrl = false;
            string newText = text.ToLower();
            if (newText.IndexOf("www") != -1){
                isUrl = true;
            }else if (newText.IndexOf("https") != -1)
            {
                isUrl = true;
            }else if (newText.IndexOf("http") != -1)
            {
                isUrl = true;
            }
            return isUrl;
        }
    }
}
