/*
 * Immutable record of one downloaded item: the item, its resulting state, the folder the result
 * went to, and an optional exception that defaults to null.
 */
using System;
using Library.Domain.DTO;
using Library.Domain.Models;

namespace Library.Logic.Network.Models
{
    public class CategoryDownloadState
    {
        public string ResultFolder { get; }
        public ItemDto Item { get; }
        public ItemState ItemState { get; }
        public Exception Exception { get; }

        public CategoryDownloadState(ItemDto item, ItemState itemState, 
            string resultFolder, Exception exception = null)
        {
            Item = item;
            ItemState = itemState;
            ResultFolder = resultFolder;
            Exception = exception;
        }
    }
}
