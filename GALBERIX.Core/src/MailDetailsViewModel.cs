/*
 * Renders the selected mail as an HTML page, and pages through or deletes mail using the list
 * owned by ClubViewModel. Setting SelectedMail triggers RenderMail and a refresh of the up and
 * down commands through OnPropertyChanged. Plain-text mail is wrapped in a full page template.
 * HTML mail is patched in place with the shared style, a header block and base64 images for
 * strength-star tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    /// <summary>
    /// Represents the email details screen of the app
    /// </summary>
    public class MailDetailsViewModel : BaseViewModel
    {
        private const string Coach = "coach";
        private const string Assistant = "assistant";

        private const int FontSizeX1 = 10;
        private const int FontSizeX2 = 12;
        private const int FontSizeX3 = 14;

        /// <summary>
        /// CSS added to every rendered mail; the constructor replaces [FontSize] with the 12px
        /// size.
        /// </summary>
        private const string EmailStyle = @"
* {
    -webkit-text-size-adjust: none;
    font-size: [FontSize];
}
body {
    font-family: Helvetica, Arial, sans-serif;
    margin: -1;
    user-select: none;
    -webkit-touch-callout: none;
    -webkit-user-select: none;
}
.email {
    width: 100%;
}
.emailheader {
    background-color: #333;
    color: #ccc;
    padding: 1em;
}
.emailheadercolumn {
    display: inline-block;
    box-sizing: border-box;
    width: 50%;
    margin-bottom: 0.5em;
}
.emailheadersender {
    font-weight: bold;
    color: #eee;
}
.emailbody {
    box-sizing: border-box;
    width: 100%;
    padding: 1em;
}
.button {
    box-shadow:inset 0px 1px 0px 0px #a4e271;
    background:linear-gradient(to bottom, #89c403 5%, #648c08 100%);
    background-color: #89c403;
    border-radius: 1.5em;
    border: 1px solid #74b807;
    display: inline-block;
    color: #fff;
    font-weight: bold;
    padding: 0.5em 2em 0.7em 2em;
    text-decoration: none;
    text-shadow: 0px 1px 0px #528009;
    margin: 1em;
}
";
        /// <summary>
        /// Format slots are {0} date, {1} the translated From label, {2} sender and {3} subject.
        /// The template opens the email and emailbody divs without closing them; PlainTextTemplate
        /// or HtmlFooter closes both.
        /// </summary>
        private const string EmailHeaderTemplate = @"
<div class=""email"">
<div class=""emailheader"">
<div class=""emailheadercolumn"">{1}: <span class=""emailheadersender"">{2}</span></div><div class=""emailheadercolumn"">{0}</div>
<div><b>{3}</b></div>
</div>
<div class=""emailbody"">";

        /// <summary>
        /// Slots are {0} style, {1} header and {2} body text; the two closing divs match those
        /// opened by EmailHeaderTemplate. The CSS braces cause no format error because the style is
        /// passed as an argument, not as part of the format string.
        /// </summary>
        private const string PlainTextTemplate = @"
<html>
<head>
<meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no'>
<meta content=""text/html; charset=utf-8"">
<style type=""text/css"">
{0}
</style>
</head>
<body>
{1}{2}
</div>
</div>
</body>
</html>";

        private const string HtmlHeadScale = @"
<head>
<meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no'>
";
        private const string HtmlFooter = @"</div></div></body>";
        private const string HtmlImageBase64 = @"data:image/png;base64, {0}";

        /// <summary>
        /// Static, so all instances share it, yet every constructor replaces it, which drops codes
        /// added earlier through SetImagePath. Keys are literal substrings that are replaced in
        /// HTML mail.
        /// </summary>
        private static Dictionary<string, string> _htmlReplacements;

        private string _emailStyle;

        #region Properties

        private List<MailData> _mails;
        public List<MailData> Mails
        {
            get => _mails;
            set { Set(ref _mails, value); }
        }

        private MailData _selectedMail;
        /// <summary>
        /// The mail detail that is selected
        /// </summary>
        public MailData SelectedMail
        {
            get => _selectedMail;
            set { Set(ref _selectedMail, value); }
        }

        private string _mailHtml;
        /// <summary>
        /// The html of the mail
        /// </summary>
        public string MailHtml
        {
            get => _mailHtml;
            set { Set(ref _mailHtml, value); }
        }

        private string _managerImage;
        public string ManagerImage
        {
            get => _managerImage;
            set { Set(ref _managerImage, value); }
        }

        #endregion Poperties

        public Command MoveUpCommand { get; }
        public Command MoveDownCommand { get; }

        private readonly ClubViewModel _clubViewModel;
        private readonly INewTeamService _teamService;
        private readonly IPlatformService _platformService;
        /// <summary>
        /// Caches the star image for each strength value, so the platform service renders each
        /// value once per instance.
        /// </summary>
        private readonly Dictionary<decimal, string> _base64Strength;

        public MailDetailsViewModel()
        {
            _clubViewModel = ComponentFactory.Resolve<ClubViewModel>();
            _teamService = ComponentFactory.Resolve<INewTeamService>();
            _platformService = ComponentFactory.Resolve<IPlatformService>();

            MoveUpCommand = new Command(MoveUp, CanMoveUp);
            MoveDownCommand = new Command(MoveDown, CanMoveDown);

            _emailStyle = EmailStyle.Replace("[FontSize]", $"{FontSizeX2}px");

            _htmlReplacements = new Dictionary<string, string>
            {
                {"</body>", HtmlFooter },
                {"<head>", HtmlHeadScale}
            };
            _base64Strength = new Dictionary<decimal, string>();

            var shellViewModel = ComponentFactory.Resolve<ShellViewModel>();
            shellViewModel.SetContextMenuImage(ScreenIdentifier.Club_MailDetails, 0, "trashcan");
            shellViewModel.AddContextMenuItem(ScreenIdentifier.Club_MailDetails, 0, "Delete".Translate(), new AsyncCommand(DeleteEmail));
        }

        public void SetImagePath(string code, string path)
        {
            _htmlReplacements[code] = path;
        }

        /// <summary>
        /// Whenever the selection changes, the command states are refreshed and the mail is
        /// re-rendered.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(SelectedMail))
            {
                UpdateButtonsState();
                RenderMail();
            }
        }

        private void RenderMail()
        {
            // Cleared first, so a null selection leaves an empty page.
            MailHtml = string.Empty;
            if (SelectedMail == null)
            {
                return;
            }

            // Sender type 0 uses the assistant image; every other value uses the coach image.
            ManagerImage = SelectedMail.SenderType == 0 ? Assistant : Coach;

            var mailMessage = SelectedMail.Message.Decompress();
            var dateString = SelectedMail.Date.ParseToDate().ToLocalTime().ToGTDateTimeString();
            var html = string.Format(EmailHeaderTemplate,
                dateString,
                "From".Translate(),
                SelectedMail.Sender,
                SelectedMail.Subject);

            string result;
            // Mail without an <html> tag is treated as plain text: {0} markers and newlines become
            // <br /> before the text is placed in the page template.
            if (!mailMessage.Contains("<html>"))
            {
                mailMessage = mailMessage.Replace("{0}", "<br />");
                mailMessage = mailMessage.Replace(Environment.NewLine, "<br />");
                result = string.Format(PlainTextTemplate, _emailStyle, html, mailMessage);
            }
            else
            {
                // The style is appended inside the mail's own style block, and only when it has
                // one. Then </body> gains the two closing divs, <head> gains the viewport tag, and
                // the header block goes right after <body>.
                mailMessage = mailMessage.Replace("</style>", _emailStyle + "</style>");
                foreach (string key in _htmlReplacements.Keys)
                {
                    mailMessage = mailMessage.Replace(key, _htmlReplacements[key]);
                }
                result = mailMessage.Replace("<body>", "<body>" + html);

                // Tokens look like [Stars_3.5]: the number is parsed, looked up or rendered once,
                // and every copy of the token is replaced with a data URI. Tokens that do not
                // parse stay in the text.
                var regex = new Regex(@"(\[Stars_)(.*?)(\])");
                foreach (Match match in regex.Matches(result))
                {
                    if (decimal.TryParse(match.Value.Replace("[Stars_", string.Empty).Replace("]", string.Empty), out var strength))
                    {
                        if (!_base64Strength.TryGetValue(strength, out var imageData))
                        {
                            imageData = _platformService.GetStrengthStarsBase64(strength);
                            _base64Strength.Add(strength, imageData);
                        }

                        result = result.Replace(match.Value, string.Format(HtmlImageBase64, imageData));
                    }
                }
            }

            MailHtml = result;
        }

        private async Task DeleteEmail()
        {
            if (SelectedMail == null)
            {
                return;
            }

            IsBusy = true;
            // Taken before the delete, because afterwards the mail is gone and GetIndexOfMail
            // would return -1.
            var index = GetCurrentEmailIndex();

            try
            {
                await _teamService.DeleteMail(SelectedMail.Id);
                _clubViewModel.DeleteLocalEmail(SelectedMail);
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }

            if (_clubViewModel.Mails.Count == 0)
            {
                ComponentFactory.Resolve<INavigationService>().NavigateBack();
            }

            // Keeps the position, clamped to the new end. For example, with five mails, deleting
            // index 4 leaves four and index 3 is shown; with none left, MoveToEmail does nothing.
            if (index > _clubViewModel.Mails.Count - 1)
            {
                index = _clubViewModel.Mails.Count - 1;
            }

            MoveToEmail(index);
        }

        private void MoveUp()
        {
            var current = GetCurrentEmailIndex();
            MoveToEmail(current - 1);
        }

        private void MoveDown()
        {
            var current = GetCurrentEmailIndex();
            MoveToEmail(current + 1);
        }

        private bool CanMoveUp()
        {
            var current = GetCurrentEmailIndex();
            return CanMoveTo(current - 1);
        }

        private bool CanMoveDown()
        {
            var current = GetCurrentEmailIndex();
            return CanMoveTo(current + 1);
        }

        private int GetCurrentEmailIndex()
        {
            if (SelectedMail == null)
            {
                return -1;
            }

            return _clubViewModel.GetIndexOfMail(SelectedMail);
        }

        /// <summary>
        /// The valid range is 0 to Mails.Count - 1 of ClubViewModel's table, which has one row per
        /// mail.
        /// </summary>
        private bool CanMoveTo(int index)
        {
            if (index < 0 || index > _clubViewModel.Mails.Count - 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Out-of-range moves are ignored. A valid move selects the mail, which re-renders it, and
        /// marks it read.
        /// </summary>
        private void MoveToEmail(int index)
        {
            if (!CanMoveTo(index))
            {
                return;
            }

            SelectedMail = _clubViewModel.GetMail(index);
            _clubViewModel.ReadEmail(SelectedMail);
            UpdateButtonsState();
        }

        private void UpdateButtonsState()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }
    }
}
