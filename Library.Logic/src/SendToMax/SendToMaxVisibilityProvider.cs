/*
 * Exposes whether the send-to-Max button is visible by delegating to an AllowerWithCounterHelper.
 * VisibleAsync calls AllowAsync, CollapseAsync calls DisallowAsync, and IsSendToMaxVisible reads
 * the helper's IsAllowed.
 */
using System.Threading.Tasks;
using Library.Logic.Helpers;


namespace Library.Logic.SendToMax
{
    public class SendToMaxVisibilityProvider : ISendToMaxVisibilityProvider
    {
        private readonly AllowerWithCounterHelper _collapseSendToMaxButtonHelper = new AllowerWithCounterHelper();


        public bool IsSendToMaxVisible => _collapseSendToMaxButtonHelper.IsAllowed;

        public event System.EventHandler SendToMaxVisibleChanged
        {
            // Handlers are stored on the helper's AllowedChanged event, so the sender they receive
            // is whatever the helper passes.
            add => _collapseSendToMaxButtonHelper.AllowedChanged += value;
            remove => _collapseSendToMaxButtonHelper.AllowedChanged -= value;
        }


        public Task VisibleAsync()
        {
            return _collapseSendToMaxButtonHelper.AllowAsync();
        }

        public Task CollapseAsync()
        {
            return _collapseSendToMaxButtonHelper.DisallowAsync();
        }
    }
}
