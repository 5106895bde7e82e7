/*
 * Drives a friends screen by loading friend and challenge data from the friends service and
 * turning it into three row tables (my friends, search results, challenges), which views follow
 * through the change notifications raised by Set. Update makes one GetChallenges call that
 * supplies both friends and challenges, runs the search in between, and renders challenges last.
 * Table cells carry the private commands with a team id, challenge id or FriendData as parameter,
 * so button presses come back into Accept, Decline and the challenge handlers. Those handlers call
 * the service and rebuild the affected tables from its response. _foundFriends keeps the last
 * search result so a like toggle can redraw the search rows without searching again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
  public class FriendsViewModel : BaseViewModel
  {
    /// <summary>
    /// Kept in fields rather than exposed because they are handed to table cells, which pass the
    /// row's team id or challenge id, or the whole FriendData for sending a challenge, as the
    /// parameter.
    /// </summary>
    private readonly ICommand _acceptCommand;
    private readonly ICommand _declineCommand;
    private readonly ICommand _acceptChallengeCommand;
    private readonly ICommand _declineChallengeCommand;
    private readonly ICommand _sendChallengeCommand;
    private readonly ICommand _showCompareCommand;
    /// <summary>
    /// Search filter text; together with SelectedLanguage it is passed to GetFriends on each
    /// Search. Reset clears it but does not rerun the search.
    /// </summary>
    private string _searchedText;
    /// <summary>
    /// Each table is replaced as a whole, never edited in place, so every assignment through Set
    /// raises one notification; null means there is nothing to show.
    /// </summary>
    private List<ITableRow> _myFriendsTable;
    private List<ITableRow> _friendsSearchTable;
    private List<ITableRow> _challengesTable;
    private string _selectedLanguage;
    private readonly IFriendsService _friendsService;
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Last search result. UpdateSearchFriend changes an entry's MyLike here and rebuilds
    /// FriendsSearchTable from it without calling the service.
    /// </summary>
    private List<FriendData> _foundFriends;

    public ICommand SearchCommand { get; }
    public ICommand ResetCommand { get; }
    public ICommand GoToSearchFriendsCommand { get; }
    public ICommand GoToInviteFriendsCommand { get; }

    public string SearchedText
    {
      get => _searchedText;
      set
      {
        Set(ref _searchedText, value);
      }
    }

    public List<ITableRow> MyFriendsTable
    {
      get => _myFriendsTable;
      set
      {
        Set(ref _myFriendsTable, value);
      }
    }

    public List<ITableRow> FriendsSearchTable
    {
      get => _friendsSearchTable;
      set
      {
        Set(ref _friendsSearchTable, value);
      }
    }

    public List<ITableRow> ChallengesTable
    {
      get => _challengesTable;
      set => Set(ref _challengesTable, value);
    }

    /// <summary>
    /// A new header is built on each get; its eight columns line up with the eight cells per row in
    /// AddFriendSection: flag, logo, club, strength, manager, accept, decline and challenge button.
    /// </summary>
    public HeaderRow FriendsListHeader
    {
      get => new HeaderRow(new HeaderCell(CellType.Image, 12), new HeaderCell(CellType.Image, 12), new HeaderCell("Club".Translate(), 45, TableCellAlignment.Left, CellType.Default), new HeaderCell("Strength".Translate(), 50, TableCellAlignment.Center, CellType.Strength), new HeaderCell("Manager".Translate(), 50, TableCellAlignment.Center, CellType.Default), new HeaderCell(CellType.ImageButton, 12), new HeaderCell(CellType.ImageButton, 12), new HeaderCell("Match".Translate(), 30, TableCellAlignment.Center, CellType.Button));
    }

    /// <summary>
    /// Six columns matching the six cells per row in UpdateSearchList; the last one holds the add
    /// or decline toggle.
    /// </summary>
    public HeaderRow FriendsSearchHeader
    {
      get => new HeaderRow(new HeaderCell(CellType.Image, 12), new HeaderCell(CellType.Image, 12), new HeaderCell("Club".Translate(), 40, TableCellAlignment.Left, CellType.Default), new HeaderCell("Strength".Translate(), 50, TableCellAlignment.Center, CellType.Strength), new HeaderCell("Manager".Translate(), 50, TableCellAlignment.Center, CellType.Default), new HeaderCell(CellType.ImageButton, 15));
    }

    /// <summary>
    /// Seven columns matching AddChallengeSection rows: home flag, logo and name, the result text,
    /// then away name, logo and flag mirrored on the right. For incoming requests the last three
    /// hold an accept label and the accept and decline buttons instead.
    /// </summary>
    public HeaderRow ChallengesHeader
    {
      get => new HeaderRow(new HeaderCell(CellType.ImageButton, 10), new HeaderCell(CellType.ImageButton, 10), new HeaderCell("Home".Translate(), 40, TableCellAlignment.Left, CellType.Default), new HeaderCell("Result".Translate(), 25, TableCellAlignment.Center, CellType.MultiText), new HeaderCell("Away".Translate(), 40, TableCellAlignment.Right, CellType.Default), new HeaderCell(CellType.ImageButton, 10), new HeaderCell(CellType.ImageButton, 10));
    }

    /// <summary>
    /// The first entry has a null Value, so choosing it sends a null language to GetFriends, the
    /// same as after Reset.
    /// </summary>
    public List<ComboBoxItem> LanguageList { get; }

    public string SelectedLanguage
    {
      get => _selectedLanguage;
      set => Set(ref _selectedLanguage, value);
    }

    public FriendsViewModel(IFriendsService friendsService, INavigationService navigationService)
    {
      SearchCommand = new AsyncCommand(Search);
      ResetCommand = new Command(Reset);
      _acceptCommand = new AsyncCommand<Guid>(Accept);
      _declineCommand = new AsyncCommand<Guid>(Decline);
      _acceptChallengeCommand = new AsyncCommand<Guid>(AcceptChallenge);
      _declineChallengeCommand = new AsyncCommand<Guid>(DeclineChallenge);
      _sendChallengeCommand = new AsyncCommand<FriendData>(SendChallenge);
      GoToSearchFriendsCommand = new Command(NavigateToSearchFriends);
      GoToInviteFriendsCommand = new Command(InviteFriend);
      _showCompareCommand = new AsyncCommand<Guid>(ShowComparePopup);
      _friendsService = friendsService;
      _navigationService = navigationService;

      var shellViewModel = ComponentFactory.Resolve<ShellViewModel>();

      // Context menu slots 1 and 2 of the Friends screen each get an image and one entry: slot 1
      // opens the flag collection, and slot 2 opens the invite screen, the same target as
      // GoToInviteFriendsCommand.
      shellViewModel.SetContextMenuImage(ScreenIdentifier.Friends, 1, "menu_ladder");
      shellViewModel.AddContextMenuItem(ScreenIdentifier.Friends, 1, "FlagCollection".Translate(), new Command(OpenFlagCollection));
      shellViewModel.SetContextMenuImage(ScreenIdentifier.Friends, 2, "menu_friends");
      shellViewModel.AddContextMenuItem(ScreenIdentifier.Friends, 2, "InviteFriends".Translate(), new Command(InviteFriend));

      LanguageList = new List<ComboBoxItem>
      {
        new ComboBoxItem { Text = "AnyLanguage".Translate(), Value = null },
        new ComboBoxItem { Text = "Language_de".Translate(), Value = "de" },
        new ComboBoxItem { Text = "Language_en".Translate(), Value = "en" },
        new ComboBoxItem { Text = "Language_es".Translate(), Value = "es" },
        new ComboBoxItem { Text = "Language_fr".Translate(), Value = "fr" },
        new ComboBoxItem { Text = "Language_it".Translate(), Value = "it" },
        new ComboBoxItem { Text = "Language_pt".Translate(), Value = "pt" },
        new ComboBoxItem { Text = "Language_ru".Translate(), Value = "ru" },
        new ComboBoxItem { Text = "Language_tk".Translate(), Value = "tr" }
      };
    }

    private void InviteFriend()
    {
      _navigationService.NavigateTo(ScreenIdentifier.Friends_Invite);
    }

    private void OpenFlagCollection()
    {
      _navigationService.NavigateTo(ScreenIdentifier.Friends_Flags);
    }

    private void NavigateToSearchFriends()
    {
      // Reopens the Friends screen with 2 as the extra navigation argument.
      _navigationService.NavigateTo(ScreenIdentifier.Friends, 2);
    }

    /// <summary>
    /// Refreshes all three tables in order. Challenges are rendered only after Search finishes, so
    /// ChallengesTable keeps its old rows while the search is awaited.
    /// </summary>
    public override async Task Update()
    {
      Title = "Friends".Translate();
      var challenges = await _friendsService.GetChallenges();
      UpdateFriends(challenges.Friends);
      await Search();
      UpdateChallenges(challenges.Challenges);
    }

    /// <summary>
    /// Stores the list in _foundFriends before building rows. A null list gives an empty table
    /// rather than null, unlike the other two tables. Tapping a row opens the compare popup for
    /// that team.
    /// </summary>
    private void UpdateSearchList(List<FriendData> friends)
    {
      _foundFriends = friends;
      List<ITableRow> rows = new List<ITableRow>();
      if (_foundFriends != null)
      {
        foreach (var friend in friends)
        {
          // Example: a found team with MyLike true shows button_decline bound to _declineCommand.
          // After Decline, UpdateSearchFriend sets MyLike to false, and the rebuilt row shows
          // button_add bound to _acceptCommand.
          TableCell challengeImage = friend.MyLike
            ? (TableCell)new ImageButtonCell("button_decline", _declineCommand, friend.TeamId)
            : new ImageButtonCell("button_add", _acceptCommand, friend.TeamId);

          rows.Add(new TableRow(
            new ImageCell("flag_" + friend.Country),
            new ImageCell(friend.TeamLogo + "_normal"),
            new TextCell(friend.TeamName),
            new StrengthCell(friend.Strength),
            new TextCell(friend.UserName, TableCellAlignment.Center),
            challengeImage)
          {
            Command = _showCompareCommand,
            CommandParameter = friend.TeamId
          });
        }
      }
      FriendsSearchTable = rows;
    }

    private async Task ShowComparePopup(Guid teamId)
    {
      await PopupService.ShowPopupAsync(new ComparePopupViewModel(true) { TeamId = teamId });
    }

    private void UpdateFriends(List<FriendData> myFriends)
    {
      if (myFriends == null || myFriends.Count == 0)
      {
        MyFriendsTable = null;
        return;
      }

      var rows = new List<ITableRow>();

      var requestedFriends = myFriends.Where(x => !x.MyLike && x.LikesMe).OrderBy(x => x.TeamName).ToArray();
      var confirmedFriends = myFriends.Where(x => x.MyLike && x.LikesMe).OrderBy(x => x.TeamName).ToArray();
      var waitingFriends = myFriends.Where(x => x.MyLike && !x.LikesMe).OrderBy(x => x.TeamName).ToArray();

      // Each header shows its section's count; for example, three requests give the translated
      // title plus ": 3". AddFriendSection leaves out empty sections entirely.
      AddFriendSection(rows, requestedFriends, "FriendshipRequests".Translate() + $": {requestedFriends.Length}", TableRowBackground.New);
      AddFriendSection(rows, confirmedFriends, "MyFriends".Translate() + $": {confirmedFriends.Length}");
      AddFriendSection(rows, waitingFriends, "PendingInvites".Translate() + $": {waitingFriends.Length}", TableRowBackground.Inactive);

      MyFriendsTable = rows;
    }

    /// <summary>
    /// A score below zero on either side marks an unplayed match, and both scores at zero or above
    /// mark a finished one. If any accepted unplayed challenge exists, only the first one is shown
    /// as a booked match (id 0) and the request sections are skipped. Otherwise incoming and
    /// outgoing unplayed challenges are listed. History is added in every case.
    /// </summary>
    private void UpdateChallenges(List<ChallengeData> challenges)
    {
      if (challenges == null || challenges.Count == 0)
      {
        ChallengesTable = null;
        return;
      }

      var rows = new List<ITableRow>();

      var myChallenge = challenges.FirstOrDefault(x => x.IsAccepted && (x.HomeScore < 0 || x.AwayScore < 0));
      if (myChallenge != null)
      {
        AddChallengeSection(rows, new[] { myChallenge }, 0, "FriendlyMatch".Translate());
      }
      else
      {
        // Declined challenges are dropped only from the incoming list (MyTeam 2); outgoing keeps
        // every unplayed challenge with MyTeam 1. Both counts are shown against a fixed 5, for
        // example ": 2 / 5".
        var incomingChallenges = challenges.Where(x => x.MyTeam == 2 && !x.IsDeclined && (x.HomeScore < 0 || x.AwayScore < 0)).ToArray();
        var outgoingChallenges = challenges.Where(x => x.MyTeam == 1 && (x.HomeScore < 0 || x.AwayScore < 0)).ToArray();
        AddChallengeSection(rows, incomingChallenges, 2, "FriendlyMatchRequests".Translate() + $": {incomingChallenges.Length} / 5", TableRowBackground.New);
        AddChallengeSection(rows, outgoingChallenges, 3, "SentRequests".Translate() + $": {outgoingChallenges.Length} / 5");
      }

      // A challenge with HomeScore 2 and AwayScore 1 lands here with id 1 and shows "2 : 1" above
      // its date.
      var historyChallenges = challenges.Where(x => x.HomeScore >= 0 && x.AwayScore >= 0).ToArray();
      AddChallengeSection(rows, historyChallenges, 1, "MatchHistory".Translate(), TableRowBackground.Inactive);

      ChallengesTable = rows;
    }

    /// <summary>
    /// Appends a section header and one row per friend, all with the same background so the tint
    /// runs across the section. An empty array adds nothing, not even the header.
    /// </summary>
    private void AddFriendSection(List<ITableRow> list, FriendData[] friends, string sectionName, TableRowBackground background = TableRowBackground.Default)
    {
      if (friends.Length == 0)
      {
        return;
      }

      list.Add(new SectionRow
      {
        Name = sectionName,
        Alignment = TableCellAlignment.Center,
        Background = background
      });

      foreach (var myFriend in friends)
      {
        list.Add(new TableRow(
          new ImageCell("flag_" + myFriend.Country),
          new ImageCell(myFriend.TeamLogo + "_normal"),
          new TextCell(myFriend.TeamName),
          new StrengthCell(myFriend.Strength),
          new TextCell(myFriend.UserName, TableCellAlignment.Center),
          GetAcceptCell(myFriend),
          new DeclineButtonCell(_declineCommand, myFriend.TeamId),
          GetChallengeCell(myFriend))
        {
          Background = background,
          Command = _showCompareCommand,
          CommandParameter = myFriend.TeamId
        });
      }
    }

    /// <summary>
    /// Same pattern for challenges. id selects how the middle and right-hand cells are drawn, as
    /// passed by UpdateChallenges: 0 booked, 1 history, 2 incoming, 3 outgoing. These rows have no
    /// row command, only cell buttons.
    /// </summary>
    private void AddChallengeSection(List<ITableRow> list, ChallengeData[] challenges, int id, string sectionName, TableRowBackground background = TableRowBackground.Default)
    {
      if (challenges.Length == 0)
      {
        return;
      }

      list.Add(new SectionRow
      {
        Name = sectionName,
        Alignment = TableCellAlignment.Center,
        Background = background
      });

      foreach (var challenge in challenges)
      {
        list.Add(new TableRow(
          new ImageButtonCell("flag_" + challenge.HomeCountry),
          new ImageButtonCell(challenge.HomeLogo + "_normal"),
          new TextCell(challenge.HomeName),
          GetChallengeMultiTextCell(challenge, id),
          GetChallengeSignCell(challenge, id),
          GetChallengeAcceptCell(challenge, id),
          GetChallengeDeclineCell(challenge, id))
        {
          Background = background
        });
      }
    }

    /// <summary>
    /// Confirmed friends get a static match icon, and incoming requests get an accept button bound
    /// to the team id. Pending invites get an empty image cell so the column still lines up.
    /// </summary>
    private ImageButtonCell GetAcceptCell(FriendData myFriend)
    {
      if (myFriend.LikesMe && myFriend.MyLike)
        return new ImageButtonCell("friendly_match");
      else if (myFriend.LikesMe)
        return new ImageButtonCell("button_accept_selector", _acceptCommand, myFriend.TeamId);

      return new ImageButtonCell(string.Empty);
    }

    /// <summary>
    /// Maps ChallengeStatus to the challenge column. 1 sends a challenge with the whole FriendData,
    /// and 3 accepts the friend's pending challenge by ChallengeId. 2 and unknown values show an
    /// inactive Challenge button, and 4 to 7 are labels with no command.
    /// </summary>
    private ButtonCell GetChallengeCell(FriendData myFriend)
    {
      switch (myFriend.ChallengeStatus)
      {
        case 1:
          return new ButtonCell("Challenge".Translate(), ButtonType.Standart, 0, _sendChallengeCommand, myFriend);
        case 2:
          return new ButtonCell("Challenge".Translate(), ButtonType.Inactive);
        case 3:
          return new ButtonCell("Accept".Translate(), ButtonType.Standart, 0, _acceptChallengeCommand, myFriend.ChallengeId) { TextColor = TableCellColor.Highlight };
        case 4:
          return new ButtonCell("Sent".Translate(), ButtonType.None) { TextColor = TableCellColor.Accent };
        case 5:
          return new ButtonCell("BookedSign".Translate(), ButtonType.None) { TextColor = TableCellColor.Highlight };
        case 6:
          return new ButtonCell("Declined".Translate(), ButtonType.None);
        case 7:
          return new ButtonCell("Challenged".Translate(), ButtonType.None);
        default:
          return new ButtonCell("Challenge".Translate(), ButtonType.Inactive);
      }
    }

    /// <summary>
    /// id 0 shows a booked label above MatchDate, and id 1 shows the score above the Date field.
    /// ids 2 and 3 show a single status word, and any other id gives an empty centred cell.
    /// </summary>
    private MultiTextCell GetChallengeMultiTextCell(ChallengeData match, int id)
    {
      switch (id)
      {
        case 0:
          return new MultiTextCell("Booked".Translate(), match.MatchDate.ParseToDate().ToGTShortDateString() ?? "", null, TableCellAlignment.Center, TableCellColor.Highlight);

        case 1:
          return new MultiTextCell($"{match.HomeScore} : {match.AwayScore}", match.Date.ParseToDate().ToGTShortDateString() ?? "", null, TableCellAlignment.Center, TableCellColor.Default, TableCellFontSize.Large);

        case 2:
          return new MultiTextCell("New".Translate(), null, null, TableCellAlignment.Center, TableCellColor.Accent);

        case 3:
          return new MultiTextCell("Waiting".Translate(), null, null, TableCellAlignment.Center);
      }

      return new MultiTextCell(string.Empty, null, null, TableCellAlignment.Center);
    }

    /// <summary>
    /// For incoming requests (id 2) the away-name column shows an accept prompt, because that row's
    /// away logo and flag are replaced by accept and decline buttons.
    /// </summary>
    private TextCell GetChallengeSignCell(ChallengeData match, int id)
    {
      if (id == 2)
      {
        return new TextCell("AcceptSign".Translate(), TableCellAlignment.Right);
      }

      return new TextCell(match.AwayName, TableCellAlignment.Right);
    }

    /// <summary>
    /// For id 2 the away logo slot becomes the accept button for the challenge id; otherwise it
    /// shows the away team's logo.
    /// </summary>
    private ImageButtonCell GetChallengeAcceptCell(ChallengeData challenge, int id)
    {
      if (id == 2)
      {
        return new ImageButtonCell("button_accept_selector", _acceptChallengeCommand, challenge.Id);
      }

      return new ImageButtonCell(challenge.AwayLogo + "_normal");
    }

    /// <summary>
    /// For id 2 the away flag slot becomes the decline button for the challenge id; otherwise it
    /// shows the away team's flag.
    /// </summary>
    private ImageButtonCell GetChallengeDeclineCell(ChallengeData challenge, int id)
    {
      if (id == 2)
      {
        return new ImageButtonCell("button_decline_selector", _declineChallengeCommand, challenge.Id);
      }

      return new ImageButtonCell("flag_" + challenge.AwayCountry);
    }

    /// <summary>
    /// GetFriends gets the current filters, both of which may be null after Reset or after choosing
    /// the any-language entry.
    /// </summary>
    private async Task Search()
    {
      IsBusy = true;
      var result = await _friendsService.GetFriends(SearchedText, SelectedLanguage);
      UpdateSearchList(result.Friends);
      IsBusy = false;
    }

    private void Reset()
    {
      SearchedText = null;
      SelectedLanguage = null;
    }

    /// <summary>
    /// Refreshes the friends table from the response, and a null response clears it. The search
    /// table is updated locally by clearing MyLike on the matching found team, without a new
    /// search.
    /// </summary>
    private async Task Decline(Guid teamId)
    {
      IsBusy = true;
      FriendsResponse result = null;
      result = await _friendsService.Decline(teamId);
      UpdateFriends(result?.Friends);
      UpdateSearchFriend(teamId, false);
      IsBusy = false;
    }

    /// <summary>
    /// Mirrors Decline with MyLike set to true, so the matching search row switches from the add
    /// button to the decline button.
    /// </summary>
    private async Task Accept(Guid teamId)
    {
      IsBusy = true;
      FriendsResponse result = null;
      result = await _friendsService.Accept(teamId);
      UpdateFriends(result?.Friends);
      UpdateSearchFriend(teamId, true);
      IsBusy = false;
    }

    /// <summary>
    /// Asks for confirmation with the team name formatted into the translated message. If the
    /// answer is no, nothing is sent and IsBusy is not touched. Challenges are refreshed before
    /// friends, and a null response clears both tables.
    /// </summary>
    private async Task SendChallenge(FriendData friendData)
    {
      var result = await PopupService.ShowYesNoMessageAsync("FriendlyMatch".Translate(), string.Format("CompareChallengeClub".Translate(), friendData.TeamName), Character.Coach);
      if (result)
      {
        IsBusy = true;
        var response = await _friendsService.SendChallenge(friendData.TeamId);
        UpdateChallenges(response?.Challenges);
        UpdateFriends(response?.Friends);
        IsBusy = false;
      }
    }

    /// <summary>
    /// Shared by AcceptChallenge and DeclineChallenge, which differ only in the accept flag. A null
    /// response clears both tables.
    /// </summary>
    private async Task ReplyChallenge(Guid challengeId, bool accept)
    {
      IsBusy = true;
      var response = await _friendsService.ReplyChallenge(challengeId, accept);
      UpdateChallenges(response?.Challenges);
      UpdateFriends(response?.Friends);
      IsBusy = false;
    }

    private async Task AcceptChallenge(Guid challengeId)
    {
      await ReplyChallenge(challengeId, true);
    }

    private async Task DeclineChallenge(Guid challengeId)
    {
      await ReplyChallenge(challengeId, false);
    }

    /// <summary>
    /// Finds the found team by id, sets its MyLike, and rebuilds the search table from a copy of
    /// the list, which UpdateSearchList stores back in _foundFriends. Returns early when there is
    /// no search result or no matching team.
    /// </summary>
    private void UpdateSearchFriend(Guid teamId, bool myLike)
    {
      IsBusy = true;
      if (_foundFriends == null) return;
      var resultFriend = _foundFriends.FirstOrDefault(x => x.TeamId == teamId);
      if (resultFriend == null) return;
      resultFriend.MyLike = myLike;
      UpdateSearchList(_foundFriends.ToList());
      IsBusy = false;
    }
  }
}
