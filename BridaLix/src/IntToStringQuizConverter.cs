/*
 * Chooses a localized quiz label from AppResources: an answer value of 1 gives the Answer text,
 * any other int gives the SeeAnswer text, and null gives an empty string.
 */
using System;
using System.Globalization;
using BridaLix.Resx;
using Xamarin.Forms;

namespace BridaLix
{
    public class IntToStringQuizConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string sAnswerQuiz = "";
            string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            if(value!=null){
                int answer = (int)value;
                sAnswerQuiz = answer == 1 ? AppResources.Answer : AppResources.SeeAnswer;
            }
            return sAnswerQuiz;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
