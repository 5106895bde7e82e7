/*
 * Drives a live chat screen: loads history from the chat service, then subscribes to a SignalR hub
 * whose Typing and Post events update the typing line and append messages. A message gets a day
 * header when its local date differs from the previous message, and IsNewUser when the sender
 * changes or a header starts. A one-second timer re-evaluates who is still typing, a link closed
 * with an error reconnects after a short random delay, and the id of the newest message from
 * someone else is stored in Preferences so OnMessagePosted fires once per new message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class ChatViewModel : BaseViewModel
    {
        private const string LastMessageIdKey = "chat_last_message_id";
        /// <summary>
        /// Seconds: both how long a typing notice lasts and the minimum gap between typing signals
        /// this client sends.
        /// </summary>
        private const int TypingTimeout = 5;
        
        private readonly IAnalyticsService _analyticsService;
        private readonly IChatService _chatService;
        private readonly Random _rnd;

        private HubConnection _hub;
        private bool _isConnected;
        private DateTime _lastTimeTyping;
        private Guid _myUserId;
        private System.Timers.Timer _timer;
        private readonly Dictionary<Guid, UserTyping> _users;

        private List<ChatMessage> _messages;
        private string _userTyping;
        private string _text;

        public event Action OnMessagePosted;
        

        public List<ChatMessage> Messages
        {
            get => _messages;
            set => Set(ref _messages, value);
        }
        
        public string UserTyping
        {
            get => _userTyping;
            set => Set(ref _userTyping, value);
        }

        public string Text
        {
            get => _text;
            set
            {
                Set(ref _text, value);
                Typing();
            }
        }

        public ChatViewModel(IChatService chatService)
        {
            _users = new Dictionary<Guid, UserTyping>();
            _chatService = chatService;
            // Set one minute back so the first keystroke already passes the five-second gap in
            // TypingTask.
            _lastTimeTyping = DateTime.Now.AddMinutes(-1);
            _rnd = new Random();
        }
        
        private void OnTimerTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateTyping();
        }

        public override async Task Init()
        {
            // Runs once per instance; a later Init returns at once, and base Init is not called,
            // so child initialisation and the base busy handling are skipped.
            if (_hub != null)
                return;
            
            await UpdateInternal();
            
            _hub = new HubConnectionBuilder()
                .WithUrl($"{URLHelper.NewBackendUrl}/chat")
                .Build();

            _hub.Closed += OnHubClosed;
            _hub.On<Guid, string>("Typing", OnTyping);
            _hub.On<Guid, ChatMessage>("Post", OnPost);
            // Created but not started; OnTyping starts it on the first typing signal.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimerTick;
            await Connect();
        }
        
        private async Task UpdateInternal()
        {
            var getHistoryResponse = await _chatService.GetChatHistory();
            if (getHistoryResponse == null)
                return;

            _myUserId = getHistoryResponse.UserId;
            var history = getHistoryResponse.Messages?.ToList() ?? new List<ChatMessage>();
            var lastUser = Guid.Empty;
            var lastMessage = new ChatMessage();
            foreach (var x in history)
            {
                UpdateHeader(x, lastMessage);
                lastMessage = x;
                // The first message has no predecessor, so its IsNewUser is left as loaded.
                if (lastUser != Guid.Empty)
                {
                    x.IsNewUser = lastUser != x.UserId || x.Header != "";
                }
                lastUser = x.UserId;
            }
            
            Messages = history;
            CheckNewMessage(Messages.LastOrDefault());
            lock (_users)
            {
                _users.Clear();
            }
            UpdateTyping();
            IsBusy = false;
            OnPropertyChanged(nameof(Messages));
        }

        public override Task Update()
        {
            return base.Update();
        }

        private void Typing()
        {
            TypingTask().FireAndForgetSafeAsync();
        }
        
        private async Task TypingTask()
        {
            if (string.IsNullOrWhiteSpace(Text))
                return;
            // E.g. a signal sent at 0 s skips keystrokes at 3 s and sends again at 6 s.
            if ((DateTime.Now - _lastTimeTyping).TotalSeconds < TypingTimeout)
                return;
            
            _lastTimeTyping = DateTime.Now;
            await _chatService.Typing();
        }

        public void Post()
        {
            if (string.IsNullOrWhiteSpace(Text))
                return;
            
            var text = Text;
            PostTask(text).FireAndForgetSafeAsync();
            // Clearing Text runs the setter and so Typing, which returns at once for empty text.
            Text = string.Empty;
        }
        
        private async Task PostTask(string text)
        {
            await _chatService.Post(text);
        }

        private void OnPost(Guid userId, ChatMessage chat)
        {
            if (chat == null || string.IsNullOrWhiteSpace(chat.Message) || string.IsNullOrWhiteSpace(chat.Name))
                return;

            if (!MainThread.IsMainThread)
            {
                MainThread.BeginInvokeOnMainThread(() => OnPost(userId, chat));
                return;
            }

            if (Messages == null)
                return;

            lock (_users)
            {
                if (_users.ContainsKey(userId))
                {
                    // Pushes the start beyond the timeout so the sender drops off the typing line as
                    // soon as the message arrives.
                    _users[userId].Started = DateTime.Now.AddSeconds(-(TypingTimeout + 1));
                }
            }
            UpdateTyping();
            var lastMessage = Messages.LastOrDefault() ?? new ChatMessage();
            chat.IsMine = userId == _myUserId;

            UpdateHeader(chat, lastMessage);
            chat.IsNewUser = chat.UserId != lastMessage.UserId || chat.Header != "";
            
            // The list is changed in place, so the explicit notification below is what tells
            // bindings to refresh.
            Messages.Add(chat);
            CheckNewMessage(chat);
            OnPropertyChanged(nameof(Messages));
        }
        
        private void UpdateHeader(ChatMessage chat, ChatMessage lastMessage)
        {
            chat.DateGroup = chat.DateValue.ToLocalTime().Date;
            // Empty when the day matches the previous message; both UpdateInternal and OnPost
            // treat an empty Header as the same-day case.
            chat.Header = chat.DateGroup == lastMessage.DateGroup ? string.Empty : chat.DateGroup.ToString("dd MMMM");
        }

        private void OnTyping(Guid userId, string userName)
        {
            if (string.IsNullOrWhiteSpace(userName) || userId == _myUserId)
                return;

            lock (_users)
            {
                if (!_users.ContainsKey(userId))
                {
                    _users.Add(userId, new UserTyping
                    {
                        Name = userName
                    });
                }

                if (!_timer.Enabled)
                {
                    _timer.Start();
                }
                _users[userId].Started = DateTime.Now;
            }
            UpdateTyping();
        }

        private void UpdateTyping()
        {
            if (_users == null || _users.Count == 0)
            {
                UserTyping = string.Empty;
                return;
            }

            // E.g. A started 2 s ago and B 7 s ago gives "A typing..."; entries are never removed,
            // only filtered out by age.
            string[] userNames;
            lock (_users)
            {
                userNames = _users.Values
                    .Where(x => (DateTime.Now - x.Started).TotalSeconds < TypingTimeout)
                    .Select(x => x.Name).ToArray();
            }
            if (userNames.Length == 0)
            {
                UserTyping = string.Empty;
                return;
            }

            UserTyping = $"{string.Join(", ", userNames)} typing...";
        }
        
        private async Task OnHubClosed(Exception ex)
        {
            _isConnected = false;
            // A null exception means the connection was closed without an error, and it is left
            // closed.
            if (ex == null)
                return;

            // Waits 100 to 299 ms; the random part spreads out reconnects of many clients.
            await Task.Delay(100 + _rnd.Next(200));
            await Connect();
        }
        
        private async Task Connect()
        {
            if (_isConnected)
                return;
     
            // StartAsync is only attempted from the Disconnected state; a failed start leaves
            // _isConnected false and is only tracked.
            if (_hub.State != HubConnectionState.Disconnected)
                return;
            
            try
            {
                await _hub.StartAsync();
                _isConnected = true;
            }
            catch (Exception ex)
            {
                _analyticsService?.TrackError(ex);
            }
        }

        private void CheckNewMessage(ChatMessage message)
        {
            if (message == null || message.IsMine)
                return;
            
            var lastId = Preferences.Get(LastMessageIdKey, string.Empty);
            // A message already stored as the last one, such as the same newest message after a
            // reload, does not fire the event again.
            if (string.IsNullOrEmpty(lastId) || message.Id != Guid.Parse(lastId))
            {
                Preferences.Set(LastMessageIdKey, message.Id.ToString());
                // Marshalled to the main thread so UI handlers can run.
                MainThread.BeginInvokeOnMainThread(()=>
                {
                    OnMessagePosted?.Invoke();
                });
            }

        }
    }
    
}
