namespace Library.Tests
{
    /// <summary>
    /// The ids of the items of the replacement server's seed.
    /// </summary>
    public static class Seed
    {
        public const string Chair = "7c9e6679-7425-40de-944b-e07fc1f90ae1";
        public const string Table = "7c9e6679-7425-40de-944b-e07fc1f90ae2";
        public const string Lamp = "7c9e6679-7425-40de-944b-e07fc1f90ae3";
        public const string Script = "7c9e6679-7425-40de-944b-e07fc1f90ae4";
        public const string Stool = "7c9e6679-7425-40de-944b-e07fc1f90ae5";
        public const string Vase = "7c9e6679-7425-40de-944b-e07fc1f90ae6";
        public const string Shelf = "7c9e6679-7425-40de-944b-e07fc1f90ae7";
    }
}
