/*
 * Represents one quiz question whose answers behave as a single-choice group. Each answer tap runs
 * SelectionChanged, which clears the earlier choice when another answer is marked.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class QuizFormModel : QuizFormAd
    {
        public int Id { get; set; }
        public string Pregunta { get; set; }
        public long VotosTotales { get; set; }
        public List<QuizFormAnswer> Respuestas { get; set; }
        public Command TapedCommand { get; set; }

        int SelectedAnswerIndex = -1;

        public QuizFormModel()
        {
     
            TapedCommand = new Command(() => { SelectionChanged(); });

            // No source filter is given, so a tap on any QuizFormAnswer, even one from another
            // question, runs this check.
            MessagingCenter.Subscribe<QuizFormAnswer, string>(this, "CheckSelectionChaged", (sender, arg) => {
                SelectionChanged();
            });
        }

        public void SelectionChanged()
        {
            // The first call only records a choice; if answers 0 and 2 are both marked, 2 is kept.
            if (SelectedAnswerIndex == -1)
            {
                var index = 0;
                foreach (var answer in Respuestas)
                {
                    if (answer.Seleccion)
                    {
                        SelectedAnswerIndex = index;
                    }
                    index++;
                }

                return;
            }

            var selected_index = -1;
            var checked_value = 0;
            foreach (var answer in Respuestas)
            {
                // For example, with 1 remembered and 3 now marked, answer 1 is cleared and 3 is
                // remembered; with no other marked answer nothing changes.
                if (answer.Seleccion && checked_value != SelectedAnswerIndex)
                {
                    selected_index = checked_value;
                    break;
                }
                checked_value++;
            }

            if (selected_index != -1)
            {
                Respuestas[SelectedAnswerIndex].Seleccion = false;
                SelectedAnswerIndex = selected_index;
            }
        }
    }
}
