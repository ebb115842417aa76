/*
 * Observable vote tally for one item: the item id is fixed at construction, while likes, dislikes
 * and the current vote direction notify on change.
 */
namespace Library.Domain.Models
{
    using GalaSoft.MvvmLight;
    using Library.Domain.Enums;

    public class ItemVotingStatusModel : ObservableObject
    {
        private int _likes;
        private int _dislikes;
        private ItemVoteDirection _direction;

        /// <summary>
        /// The id is not validated, so null or empty is stored as given.
        /// </summary>
        public ItemVotingStatusModel(string itemId)
        {
            this.ItemId = itemId;
        }

        public string ItemId { get; }

        /// <summary>
        /// No range check is made. The counts and Direction are set independently and are never
        /// updated from one another here.
        /// </summary>
        public int Likes
        {
            get { return this._likes; }
            set { this.Set(ref this._likes, value); }
        }

        public int Dislikes
        {
            get { return this._dislikes; }
            set { this.Set(ref this._dislikes, value); }
        }

        public ItemVoteDirection Direction
        {
            get { return this._direction; }
            set { this.Set(ref this._direction, value); }
        }
    }
}
