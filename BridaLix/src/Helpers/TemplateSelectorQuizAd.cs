/*
 * Chooses the template for each quiz list item: QuizFormItemTemplate for QuizFormModel items and
 * QuizFormHeaderItemTemplate for QuizFormHeaderModel items.
 */
using BridaLix.Models;
using System;
using Xamarin.Forms;

namespace BridaLix.Helpers
{
    public class TemplateSelectorQuizAd : DataTemplateSelector
    {
        private DataTemplate quizFomr;

        private DataTemplate quizHeaderForm;

        /// <summary>
        /// Templates are created once per selector and shared by all items.
        /// </summary>
        public TemplateSelectorQuizAd()
        {
            quizFomr = new DataTemplate(typeof(QuizFormItemTemplate));

            quizHeaderForm = new DataTemplate(typeof(QuizFormHeaderItemTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The is test also matches derived types, and QuizFormModel is checked first.
            if (item is QuizFormModel)
            {
                return quizFomr;
            }
            if (item is QuizFormHeaderModel)
            {
                return quizHeaderForm;
            }
            else
            {
                // Any other type, or a null item, throws.
                throw new Exception("Ad Desconocido");
            }
        }
    }
}
