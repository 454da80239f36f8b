/*
 * Backs a survey list page. LoadData fetches "Encuestas" over HTTP, gives each survey a Status,
 * and maps the response code to at most one of ShowItems, ShowEmptyState, Noconexion or
 * ShowBadRequest, with IsLoading marking the load in progress. NavigateToQuizFormPage applies the
 * same user-type and end-time rule to SelectedQuiz to choose the form or the result page. The
 * constructor does not load, so LoadData must be called separately; ReconectarCommand repeats it.
 */
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
	public class QuizPageViewModel : ObservableObject
	{
		private List<QuizModel> _quizList;
		private bool _showEmptyState;
		private bool _showItems;
		private string _statusLabel;
		private bool _showBadRequest;
		private bool _noconexion;
		private bool _isLoading;

		public bool IsLoading 
		{
			get => _isLoading;
			set
			{
				SetProperty(ref _isLoading, value);
			}
		}

		public bool ShowItems
		{
			get => _showItems;
			set
			{
				SetProperty(ref _showItems, value);
			}
		}

		public bool ShowEmptyState
		{
			get => _showEmptyState;
			set
			{
				SetProperty(ref _showEmptyState, value);
			}
		}

		public bool ShowBadRequest
		{
			get => _showBadRequest;
			set
			{
				SetProperty(ref _showBadRequest, value);
			}
		}

		public bool Noconexion
		{
			get => _noconexion;
			set
			{
				SetProperty(ref _noconexion, value);
			}
		}

		public string StatusLabel
		{
			get => _statusLabel;
			set
			{
				SetProperty(ref _statusLabel, value);
			}
		}

		public List<QuizModel> QuizList
		{
			get => _quizList;
			set
			{
				SetProperty(ref _quizList, value);
			}
		}

		public QuizModel SelectedQuiz { get; set; }
		public ICommand ReconectarCommand { set; get; }
		public INavigation Navigation { get; set; }
		public IConfigService _ConfigService { get; set; }

		public QuizPageViewModel(INavigation navigation, IConfigService configService)
		{
			Navigation = navigation;
			_ConfigService = configService;
			ShowItems = false;
			ShowEmptyState = false;
			ShowBadRequest = false;
			Noconexion = false;
			// IsLoading starts true, so the loading state shows until the first LoadData finishes.
			IsLoading = true;

			ReconectarCommand = new Command(() =>
			{
				this.Reconectar();
			});
		}

		public void Reconectar()
		{
			LoadData();
		}

		public async void LoadData()
		{
			var service = new HttpHelper<List<QuizModel>>();

			// Every flag is reset first, so a reload clears whatever panel the previous result
			// left visible.
			ShowItems = false;
			ShowEmptyState = false;
			ShowBadRequest = false;
			Noconexion = false;
			IsLoading = true;

			var user = _ConfigService.GetUserStatus();
			var quiz = await service.GetRestServiceDataAsync("Encuestas");
			if (service.StatusServer.StatusCode == HttpStatusCode.OK)
			{
				// For user type 3, a survey gets Status 1 only if it is unanswered and its end
				// time is now or later. For example, an unanswered survey ending tomorrow gets 1,
				// and one ending yesterday or already answered gets 2. Every other user type gets
				// 2 for all items.
				if(user.UserType == 3)
				{
					foreach (var item in quiz)
					{
						if (item.RealizoEncuesta == true)
						{
							item.Status = 2;
						}
						else
						{
							if (item.FechaHoraFin >= DateTime.Now)
							{
								item.Status = 1;
							}
							else
							{
								item.Status = 2;
							}
						}
					}
				}
				else
				{
					foreach (var item in quiz)
					{
						item.Status = 2;
					}
				}
				
				QuizList = quiz;
				ShowItems = true;
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
			{
				// LoadData is passed as the retry action and ErrorToken as the failure callback.
				// IsLoading is still cleared below once this call returns.
				App.Logout.CheckToken(new Action(LoadData), new Action<int>(ErrorToken));
			}
			else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
			{
				ShowEmptyState = true;
			}
			else
			{
				// A status code of 0 is treated as no connection, and any other unhandled code
				// shows the bad request panel.
				if ((int)service.StatusServer.StatusCode == 0)
				{
					Noconexion = true;
				}
				else
				{
					ShowBadRequest = true;
				}
			}
			IsLoading = false;
		}

		/// <summary>
		/// Maps a token failure state to a panel: 1 shows no connection, 2 shows bad request, and
		/// any other value changes nothing.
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
				
				default:
					break;
			}
		}

		public async Task NavigateToQuizFormPage()
		{

			if (SelectedQuiz != null)
			{
				if(_ConfigService.GetUserStatus().UserType == 3)
				{
					// This is the exact complement of the Status 1 test in LoadData, so an end
					// time equal to now still opens the form, matching Status 1.
					if (SelectedQuiz.RealizoEncuesta == true || SelectedQuiz.FechaHoraFin < DateTime.Now)
					{
						await Navigation.PushAsync(new QuizFormResultPage(SelectedQuiz));
					}
					else
					{
						await Navigation.PushAsync(new QuizFormPage(SelectedQuiz));
					}
				}
				else
				{
					await Navigation.PushAsync(new QuizFormResultPage(SelectedQuiz));
				}


			};
		}
	}
}
