/*
 * Loads one survey from the REST service, shows it as a header followed by one item per question,
 * and posts the user's selections back. LoadData fetches Encuestas/detalle/{Id} for the quiz given
 * to the constructor, keeps the result in QuizForm and builds QuizFomrAd from it. Save later reads
 * the selections through QuizForm, which works because the list items reuse the same answer
 * collections. Each load's HTTP status decides which of ShowItems, ShowEmptyState, Noconexion or
 * ShowBadRequest is raised, while IsLoading covers the request. A 401 goes through
 * App.Logout.CheckToken, which either retries the same call or reports a state to ErrorToken.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BridaLix.Services;
using BridaLix.Models;

namespace BridaLix
{
    public class QuizFormPageViewModel : ObservableObject
    {
        QuizModel _quizForm = null;
        /// <summary>
        /// Quiz chosen by the caller; only its Id is read, to build the detail URL.
        /// </summary>
        QuizModel _seletedQuiz = null;
        public QuizModel QuizForm { get => _quizForm; set => SetProperty(ref _quizForm, value); }
        private ObservableCollection<QuizFormAd> _quizFomrAd;
        public ObservableCollection<QuizFormAd> QuizFomrAd { get => _quizFomrAd; set => SetProperty(ref _quizFomrAd, value); }
        public Command SaveCommand { get; set; }
        public IConfigService _ConfigService { get; set; }
        public IDialogService _DialogService { get; set; }
        public INavigation Navigation { get; set; }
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

        /// <summary>
        /// LoadData is async void, so the constructor starts the request and returns before it
        /// completes.
        /// </summary>
        public QuizFormPageViewModel(
            QuizModel quizModel,
            INavigation navigation,
            IConfigService configService,
            IDialogService dialogService
            ) : base(false)
        {
            _seletedQuiz = quizModel;
            _ConfigService = configService;
            _DialogService = dialogService;

            Navigation = navigation;

            SaveCommand = new Command(() =>
            {
                Save();
            });

            ReconectarCommand = new Command(() =>
            {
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
            // Every flag is cleared first so a reload from ReconectarCommand does not leave an
            // earlier error view visible.
            ShowItems = false;
            ShowBadRequest = false;
            ShowEmptyState = false;
            Noconexion = false;
            IsLoading = true;

            // A fresh collection is assigned on each load so items from an earlier attempt never
            // stay in the list.
            QuizFomrAd = new ObservableCollection<QuizFormAd>();

            HttpHelper<QuizModel> service = new HttpHelper<QuizModel>();
            var quiz = await service.GetRestServiceDataAsync($"Encuestas/detalle/{_seletedQuiz.Id}");

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                QuizForm = quiz;


                // The header entry always comes first, so the list holds one more item than there
                // are questions; e.g. 4 questions give 5 entries.
                QuizFomrAd.Add(new QuizFormHeaderModel
                {
                    Nombre = quiz.Nombre,
                    Descripcion = quiz.Descripcion
                });

                foreach (var item in quiz.Preguntas)
                {
                    // Respuestas is the same collection object, so answers the user selects in the
                    // list are the ones Save inspects through QuizForm.Preguntas.
                    QuizFomrAd.Add(new QuizFormModel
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
                // On 401, CheckToken gets a callback that reruns LoadData and another that
                // forwards a failure state to ErrorToken.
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


            // In the 401 case this runs as soon as CheckToken returns; a retried LoadData sets
            // IsLoading back to true itself.
            IsLoading = false;
        }

        public async void Save()
        {
            HttpHelper<QuizModel> service = new HttpHelper<QuizModel>();
            // A question counts as answered when any of its answers has Seleccion set; the break
            // makes several selections count once. Example: 3 questions with selections on only 2
            // give 2 < 3, so the warning shows and nothing is posted.
            var TotalPreguntas = QuizForm.Preguntas.Count;
            var TotalPreguntasRespondidas = 0;
            foreach(var pregunta in QuizForm.Preguntas)
            {
                foreach(var respuesta in pregunta.Respuestas)
                {
                    if (respuesta.Seleccion)
                    {
                        TotalPreguntasRespondidas++;
                        break;
                    }
                }
            }

            if (TotalPreguntasRespondidas < TotalPreguntas)
            {
                await _DialogService.ShowMessage("Por favor conteste todas las preguntas antes de mandar sus respuestas", "Encuesta incompleta");
                return;
            }

            // The whole QuizForm is posted, including its Seleccion flags; success pops the page,
            // and a 401 retries Save through CheckToken.
            await service.PostServiceDataNoReturnAsync("Encuestas/Guardar", QuizForm);
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                await Navigation.PopAsync();
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(() => { Save(); }, (int state) => { ErrorToken(state); });
            }
            else
            {
                await _DialogService.ShowMessage("Error registrando encuesta por favor inténtelo más tarde", "Error");
            }
        }

        /// <summary>
        /// State 1 shows the no-connection view, 2 the bad-request view; any other value changes
        /// nothing.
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
    }
}
