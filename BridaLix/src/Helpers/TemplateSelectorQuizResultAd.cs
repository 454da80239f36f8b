/*
 * Chooses templates for quiz results: QuizFormModel items use QuizFormResultItemTemplate and
 * QuizFormResultHeaderModel items use QuizFormHeaderResultItemTemplate.
 */
using BridaLix.Models;
using System;
using Xamarin.Forms;

namespace BridaLix.Helpers
{
    public class TemplateSelectorQuizResultAd : DataTemplateSelector
    {
        private DataTemplate quizFomr;
        
        private DataTemplate quizHeaderFormResult;

        /// <summary>
        /// Both templates are built once and reused for every item.
        /// </summary>
        public TemplateSelectorQuizResultAd()
        {
            quizFomr = new DataTemplate(typeof(QuizFormResultItemTemplate));

            quizHeaderFormResult = new DataTemplate(typeof(QuizFormHeaderResultItemTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is QuizFormModel)
            {
                return quizFomr;
            }
            // A QuizFormHeaderModel, which TemplateSelectorQuizAd accepts, does not match here and
            // falls through to the exception.
            if (item is QuizFormResultHeaderModel)
            {
                return quizHeaderFormResult;
            }
            else
            {
                // Any unmatched or null item throws.
                throw new Exception("Ad Desconocido");
            }
        }
    }
}
