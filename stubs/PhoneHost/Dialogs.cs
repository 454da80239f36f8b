// Stand-in for the phone's alert, action-sheet and prompt dialogs (Forms asks for them through MessagingCenter), answered by the user.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed class Dialog
    {
        internal AlertArguments Alert;
        internal ActionSheetArguments Sheet;
        internal PromptArguments Prompt;

        public string Title => Alert?.Title ?? Sheet?.Title ?? Prompt?.Title;
        public string Message => Alert?.Message ?? Prompt?.Message;

        /// <summary>The buttons the user can press, in the order shown.</summary>
        public IReadOnlyList<string> Buttons
        {
            get
            {
                var buttons = new List<string>();
                if (Alert != null)
                {
                    if (Alert.Accept != null) buttons.Add(Alert.Accept);
                    if (Alert.Cancel != null) buttons.Add(Alert.Cancel);
                }
                else if (Sheet != null)
                {
                    if (Sheet.Destruction != null) buttons.Add(Sheet.Destruction);
                    buttons.AddRange(Sheet.Buttons ?? Enumerable.Empty<string>());
                    if (Sheet.Cancel != null) buttons.Add(Sheet.Cancel);
                }
                else
                {
                    if (Prompt.Accept != null) buttons.Add(Prompt.Accept);
                    if (Prompt.Cancel != null) buttons.Add(Prompt.Cancel);
                }
                return buttons;
            }
        }

        public override string ToString()
        {
            var kind = Alert != null ? "alert" : Sheet != null ? "choose" : "prompt";
            var text = "[" + kind + "] " + Title;
            if (!string.IsNullOrEmpty(Message))
            {
                text += "\n" + Message;
            }
            return text + "\n" + string.Join(" ", Buttons.Select(b => "[" + b + "]"));
        }

        /// <summary>Presses a button (alerts, sheets) or, for a prompt, enters the text and accepts; null cancels.</summary>
        internal bool TryAnswer(string answer)
        {
            if (Alert != null)
            {
                if (answer == null || Same(answer, Alert.Cancel))
                {
                    Alert.SetResult(false);
                    return true;
                }
                if (Same(answer, Alert.Accept))
                {
                    Alert.SetResult(true);
                    return true;
                }
                return false;
            }
            if (Sheet != null)
            {
                var button = answer == null ? Sheet.Cancel : Buttons.FirstOrDefault(b => Same(answer, b));
                if (answer != null && button == null)
                {
                    return false;
                }
                Sheet.SetResult(button);
                return true;
            }
            if (answer == null || Same(answer, Prompt.Cancel))
            {
                Prompt.SetResult(null);
            }
            else
            {
                // Giving the accept button's label accepts with the field as first filled, which
                // is InitialValue or an empty string, while any other text is taken as typed into
                // the field and accepted.
                Prompt.SetResult(Same(answer, Prompt.Accept) ? Prompt.InitialValue ?? "" : answer);
            }
            return true;
        }

        private static bool Same(string a, string b)
        {
            // Buttons match by their text, ignoring case and surrounding spaces, where a real
            // dialog is answered by tapping one button.
            return b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public sealed partial class Phone
    {
        private readonly List<Dialog> dialogs = new List<Dialog>();
        private readonly Queue<string> answers = new Queue<string>();

        /// <summary>Every dialog the app showed, answered or not.</summary>
        public List<Dialog> DialogHistory { get; } = new List<Dialog>();

        /// <summary>The dialog on top, if one waits for an answer.</summary>
        public Dialog PendingDialog
        {
            get { lock (dialogs) { return dialogs.LastOrDefault(); } }
        }

        private void SubscribeDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Show(new Dialog { Alert = args }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Show(new Dialog { Sheet = args }));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Show(new Dialog { Prompt = args }));
        }

        private void Show(Dialog dialog)
        {
            lock (dialogs)
            {
                DialogHistory.Add(dialog);
                // Unlike a real phone, a dialog can be answered the moment it appears, by an
                // answer queued earlier through Answer; the answer is used up only when it fits
                // one of the dialog's buttons, otherwise the dialog waits on screen and the answer
                // stays queued.
                if (answers.Count > 0 && dialog.TryAnswer(answers.Peek()))
                {
                    answers.Dequeue();
                    return;
                }
                dialogs.Add(dialog);
            }
        }

        /// <summary>Answers the dialog on screen with this button (or prompt text), else presses the button in the popup on screen; with neither, keeps the answer for the next dialog.</summary>
        public void Answer(string button)
        {
            Settle();
            var inPopup = false;
            Ui.Invoke(() =>
            {
                lock (dialogs)
                {
                    var dialog = dialogs.LastOrDefault();
                    if (dialog == null)
                    {
                        if (Popups().Count > 0)
                        {
                            inPopup = true;
                            return;
                        }
                        answers.Enqueue(button);
                        return;
                    }
                    if (!dialog.TryAnswer(button))
                    {
                        throw new InvalidOperationException("The dialog has no button '" + button + "': " + string.Join(", ", dialog.Buttons));
                    }
                    dialogs.Remove(dialog);
                }
            });
            if (inPopup)
            {
                Tap(button);
                return;
            }
            Settle();
        }

        private bool CancelDialog()
        {
            lock (dialogs)
            {
                var dialog = dialogs.LastOrDefault();
                if (dialog == null)
                {
                    return false;
                }
                dialog.TryAnswer(null);
                dialogs.Remove(dialog);
                return true;
            }
        }
    }
}
