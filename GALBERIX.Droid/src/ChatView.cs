/*
 * Shows a chat screen. The message list, the typing indicator, the input text and the send
 * button's enabled state are each tied by Bind calls to a ChatViewModel property. Pressing send
 * posts the message and then toggles the input's focus, based on focus state tracked from the
 * input field.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using GALBERIX.Droid.Controls;
using static Android.Views.View;
using View = Android.Views.View;

namespace GALBERIX.Droid
{
    public class ChatView : BaseView<ChatViewModel>
    {
        private bool _keyboardOpened;

        public ChatView(Context context) : base(context)
        {
            SetContent(Resource.Layout.ChatView);

            Bind(Resource.Id.chatListView, "DataSource", "Messages");

            var typingLabel = FindViewById<TextView>(Resource.Id.userTypingLabel);
            Bind(typingLabel, "Text", "UserTyping");

            var editText = FindViewById<EditText>(Resource.Id.editTextMessage);
            Bind(editText, "Text");

            var btnSend = FindViewById<ImageView>(Resource.Id.sendButton);
            // The converter enables sending only when the text has a non-whitespace character, so
            // "" or "   " leaves the button disabled.
            Bind(btnSend, "Enabled", "Text", x => !string.IsNullOrWhiteSpace(x?.ToString()));


            var inputManager = Android.Views.InputMethods.InputMethodManager.FromContext(Context);

            editText.FocusChange += (sender, e) => { _keyboardOpened = e.HasFocus; };

            btnSend.Click += (sender, e) => { ViewModel.Post(); };
            // Subscribed after the Post handler, so it runs second, once the message has been
            // posted.
            btnSend.Click += (sender, args) =>
            {
                if (_keyboardOpened)
                {
                    editText.ClearFocus();
                }
                else
                {
                    editText.RequestFocus();
                }
            };
        }
    }
}
