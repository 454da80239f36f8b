/*
 * Loads a survey's results and turns the raw counts into percentages for display. LoadData fetches
 * Encuestas/detalle/{Id}, computes EntriesPorcent from TotalUsuarios over TotalFamilias, and
 * writes a fraction into each answer's TotalEntriesPorcent. It then fills QuizFomrResultAd with a
 * result header followed by one item per question. The HTTP status decides which of ShowItems,
 * ShowEmptyState, Noconexion or ShowBadRequest is raised, and a 401 goes through
 * App.Logout.CheckToken, which either reruns LoadData or passes a state to ErrorToken. GetQuiz
 * builds a fixed two-question QuizModel locally and computes its answer fractions against
 * TotalEntries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BridaLix.Services;
using BridaLix.Models;
using System.Net;

namespace BridaLix
{
    public class QuizFormResultPageViewModel : ObservableObject
    {
        QuizModel _quizForm = null;
        /// <summary>
        /// Quiz chosen by the caller; LoadData reads its Id, and GetQuiz copies its name,
        /// description and question count.
        /// </summary>
        QuizModel _seletedQuiz = null;
        public QuizModel QuizForm { get => _quizForm; set => SetProperty(ref _quizForm, value); }
        private ObservableCollection<QuizFormAd> _quizFomrResultAd;
        public ObservableCollection<QuizFormAd> QuizFomrResultAd { get => _quizFomrResultAd; set => SetProperty(ref _quizFomrResultAd, value); }
        public System.Windows.Input.ICommand ReconectarCommand { get; set; }
        
        bool _showItems = false;
        public bool ShowItems { get => _showItems; set => SetProperty(ref _showItems, value); }
        bool _isLoading = false;
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        bool _noconexion = false;
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        bool _showBadRequest = false;
        public bool ShowBadRequest { get => _showBadRequest; set => SetProperty(ref _showBadRequest, value); }
        bool _showEmptyState = false;
        public bool ShowEmptyState { get => _showEmptyState; set => SetProperty(ref _showEmptyState, value); }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }


        /// <summary>
        /// Number of users who answered, taken from TotalUsuarios. It also decides whether
        /// per-answer fractions are computed or set to 0.
        /// </summary>
        int _totalEntries;
        public int TotalEntries { get => _totalEntries; set => SetProperty(ref _totalEntries, value); }

        /// <summary>
        /// Percentage of families that answered, rounded to two decimals.
        /// </summary>
        double _entriesPorcent;
        public double EntriesPorcent { get => _entriesPorcent; set => SetProperty(ref _entriesPorcent, value); }

        /// <summary>
        /// LoadData is async void, so the constructor returns before the request finishes.
        /// </summary>
        public QuizFormResultPageViewModel(
            QuizModel quizModel,
            INavigation navigation,
            IConfigService configService
            ) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            _seletedQuiz = quizModel;

            ReconectarCommand = new Command(() => {
                Reconectar();
            });

            LoadData();
        }
        public void Reconectar()
        {
            LoadData();
        }

        public async void LoadData()
        {
            // All flags are reset first so a retry from ReconectarCommand starts with only the
            // loading state showing.
            ShowItems = false;
            ShowBadRequest = false;
            ShowEmptyState = false;
            Noconexion = false;
            IsLoading = true;

            HttpHelper<QuizModel> service = new HttpHelper<QuizModel>();

            QuizFomrResultAd = new ObservableCollection<QuizFormAd>();

            
            var quiz = await service.GetRestServiceDataAsync($"Encuestas/detalle/{_seletedQuiz.Id}");
            // QuizForm is assigned before the status check, so it takes whatever the request
            // returned even when the status is not OK.
            QuizForm = quiz;

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                var TotalFamilias = quiz.TotalFamilias;
                TotalEntries = quiz.TotalUsuarios;

                // Example: 30 users out of 120 families gives 30 * 100 / 120 = 25. That value goes
                // into EntriesPorcent and, with its string form, into the header.
                double entriesPorcent = (Convert.ToDouble(TotalEntries) * Convert.ToDouble(100)) / Convert.ToDouble(TotalFamilias);
                EntriesPorcent = Math.Round(entriesPorcent, 2);
                QuizFomrResultAd.Add(new QuizFormResultHeaderModel
                {
                    Nombre = quiz.Nombre,
                    Descripcion = quiz.Descripcion,
                    Porcentaje = EntriesPorcent,
                    PorcentajeString = EntriesPorcent.ToString()
                });

                foreach (var item in quiz.Preguntas)
                {
                    foreach (var item2 in item.Respuestas)
                    {
                        // The guard checks the survey-wide user count, not this question's
                        // VotosTotales.
                        if (TotalEntries > 0)
                        {
                            var VotosTotales = Convert.ToDouble(item.VotosTotales);

                            // The share is computed as a percentage and then divided by 100, so
                            // the stored value is a fraction rounded to three decimals; e.g. 8
                            // votes of 10 give 80, then 0.8.
                            double TotalEntriesPorcent = (Convert.ToDouble(item2.Votos) * Convert.ToDouble(100)) / Convert.ToDouble(VotosTotales);
                            item2.TotalEntriesPorcent = Math.Round(TotalEntriesPorcent/ 100, 3);
                        }
                        else
                        {
                            item2.TotalEntriesPorcent = 0;
                        }
                    }
                    // Respuestas now carries the computed fractions, so the list item can show
                    // them directly.
                    QuizFomrResultAd.Add(new QuizFormModel
                    {
                        Id = item.Id,
                        Pregunta = item.Pregunta,
                        Respuestas = item.Respuestas
                    });
                }

                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On 401, CheckToken either reruns LoadData or sends a failure state to
                // ErrorToken.
                App.Logout.CheckToken(() => { LoadData(); }, (int state) => { ErrorToken(state); });
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if (((int)service.StatusServer.StatusCode) == 0)
            {
                // A status code of 0 is shown as the no-connection view.
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            // In the 401 case this runs right after CheckToken returns; a retried LoadData raises
            // IsLoading again itself.
            IsLoading = false;
        }

        /// <summary>
        /// State 1 shows the no-connection view, 2 the bad-request view; any other value leaves the
        /// flags alone.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }

        /// <summary>
        /// Builds a QuizModel without any request: two questions with fixed answer texts and vote
        /// counts, under the selected quiz's name, description and question count.
        /// </summary>
        QuizModel GetQuiz()
        {
            var listaQuizForm = new List<QuizFormModel>();
            var ansLsit1 = new List<QuizFormAnswer>();
            var ansLsit2 = new List<QuizFormAnswer>();
            ansLsit1.Add(new QuizFormAnswer()
            {
                Respuesta = "Si",
                Seleccion = false,
                Votos = 8
            });
            ansLsit1.Add(new QuizFormAnswer()
            {
                Respuesta = "No",
                Seleccion = false,
                Votos = 2
            });
            var Pregunta1 = new QuizFormModel()
            {
                Pregunta = "Te gustan los tacos",
                Respuestas = ansLsit1
            };


            ansLsit2.Add(new QuizFormAnswer()
            {
                Respuesta = "Hong kong",
                Seleccion = false,
                Votos = 3
            });
            ansLsit2.Add(new QuizFormAnswer()
            {
                Respuesta = "Las bolas del chino",
                Seleccion = false,
                Votos = 5
            });
            // Votos is not set here, so this answer keeps the property's default value.
            ansLsit2.Add(new QuizFormAnswer()
            {
                Respuesta = "La que hace la tia chata",
                Seleccion = false,
            });
            ansLsit2.Add(new QuizFormAnswer()
            {
                Respuesta = "Importado de china",
                Seleccion = false,
                Votos = 1
            });
            ansLsit2.Add(new QuizFormAnswer()
            {
                Respuesta = "Cada quien lleva lo que quiera",
                Seleccion = false,
                Votos = 1
            });
            var Pregunta2 = new QuizFormModel()
            {
                Pregunta = "Que comida china te gusta mas",
                Respuestas = ansLsit2
            };

            listaQuizForm.Add(Pregunta1);
            listaQuizForm.Add(Pregunta2);

            var QuizForm = new QuizModel()
            {
                Nombre = _seletedQuiz.Nombre,
                Descripcion = _seletedQuiz.Descripcion,
                NumeroPreguntas = _seletedQuiz.NumeroPreguntas,
                Preguntas = listaQuizForm
            };

            // Unlike LoadData, each fraction here divides votes by the survey-wide TotalEntries
            // rather than the question's own total, and it is not rounded; e.g. 8 votes with
            // TotalEntries 10 give 0.8.
            foreach (var item in QuizForm.Preguntas)
            {
                foreach (var item2 in item.Respuestas)
                {
                    item2.TotalEntriesPorcent = Convert.ToDouble(item2.Votos) / Convert.ToDouble(TotalEntries);
                }
            }
            

            return QuizForm;
        }
    }
}
