/*
 * Vote direction as a sign: Like 1, Dislike -1, Empty 0.
 */
namespace Library.Domain.Enums;
public enum ItemVoteDirection
{
    Like = 1,
    Empty = 0,
    Dislike = -1
}
