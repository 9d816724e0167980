namespace FTM.Research
{
    /// <summary>
    /// A web site the user keeps among the web-search favourites.
    /// </summary>
    public class FavoriteSite
    {
        public FavoriteSite(string name, string url)
        {
            Name = name;
            URL = url;
        }

        public string Name { get; set; }

        public string URL { get; set; }
    }
}
