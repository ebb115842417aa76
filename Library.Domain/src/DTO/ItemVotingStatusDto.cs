/*
 * Reports an item's like and dislike counts and a vote Direction, where Empty (0) means neither.
 */
using Library.Domain.Enums;
using System.Runtime.CompilerServices;

namespace Library.Domain.DTO
{
    public class ItemVotingStatusDto
    {
        public string ItemId { get; set; }

        public int Likes { get; set; }

        public int Dislikes { get; set; }

        public ItemVoteDirection Direction { get; set; }
    }
}
