/*
 * Holds the program's shared settings as static read-only fields: folder and file names, item and
 * upload limits, service address lists, feature switches, timing intervals, string keys and two
 * color palettes. Nothing here runs on its own. Values are fixed when the class is first touched,
 * and fields are set in the order written, so a field built from another must come after it. The
 * two palettes share one index space. Each full-palette color carries its own position number, and
 * each reduced-palette color lists the full-palette numbers it stands in for.
 */
namespace Library.Common
{
    public class ConfigurationTokens
    {
        /// <summary>
        /// Forwards to the internal PaletteColor factory, and the trailing ints become the color's
        /// Indexes array. Full-palette entries pass exactly one number; reduced-palette entries
        /// pass several.
        /// </summary>
        private static PaletteColor Rgb(byte red, byte green, byte blue, params int[] indexes)
        {
            return PaletteColor.FromRgb(red, green, blue, indexes);
        }

        /// <summary>
        /// Same as Rgb but sets the border flag. It is used for the dark grey at index 64 and for
        /// the near-black at index 65, whose fill alone would barely stand out on a dark
        /// background.
        /// </summary>
        private static PaletteColor RgbWithBorder(byte red, byte green, byte blue, params int[] indexes)
        {
            return PaletteColor.FromRgbWithBorder(red, green, blue, indexes);
        }

        public static readonly string TestGroup = "";
        public static readonly string LocalAppDataFolderName = "telroRo";
        public static readonly string UploaderAppDataFolderName = "telroRo Uploader";
        public static readonly string ApplicationName = "telroRo";
        public static readonly string[] AllowedCulturesStartsWith = new[]
        {
            "en", // English
            "ru"  // Russian
        };
        
        public static readonly int LogFileMaxSizeMb = 20;
        /// <summary>
        /// Composite format string: the {0} placeholder must be filled by a caller, as with
        /// string.Format, and the braces must stay intact for that to work.
        /// </summary>
        public static readonly string LogFileName = "telroRo-{0}.log";
        /// <summary>
        /// Equals the URL protocol key name used in RegistryTokens, Hamster, followed by a colon,
        /// which is the scheme part of a link in that protocol.
        /// </summary>
        public static readonly string CommandPrefix = "Hamster:";
        /// <summary>
        /// Depends on ApplicationName being declared above. Static fields initialise in text order,
        /// and placing this line higher would interpolate a null, giving just "SOFTWARE\". The
        /// value is relative to a root key, unlike RegistryTokens.RegistrySettingsKey, which starts
        /// with the root name.
        /// </summary>
        public static readonly string RegistrySettingsSubKey = $"SOFTWARE\\{ApplicationName}";
        public static readonly string SupportEmail = "support@app.example";
        public static readonly string SupportEmailMailtoUrl = "mailto:support@app.example";
        public static readonly string VkLink = "vk.com/exampleapp";
        public static readonly string VkLinkUrl = "https://vk.com/exampleapp";
        public static readonly string TranslateCollectionNamePrefix = "CollectionName_";
        public static readonly string DragItemIdFormat = "ItemId";
        public static readonly string DragImageIdFormat = "ImageItemId";
        public static readonly int MainWindowWidthOnOnboarding = 1020;
        public static readonly int MainWindowHeightOnOnboarding = 660;
        // ReSharper disable once InconsistentNaming
        public static readonly int DaysInOneMonth = 30;
        public static readonly int CollectionItemsCountLimit = 1000;
        /// <summary>
        /// Equals 1095 days, that is three 365-day years with no leap days counted.
        /// </summary>
        public static readonly int SubscriptionMaxExpiryInDays = 3 * 365;
        /// <summary>
        /// Together with MaxItemPrice this forms the range 100 to 250. Nothing here checks that the
        /// minimum stays below the maximum, so keep that order when editing either value.
        /// </summary>
        public static readonly int MinItemPrice = 100;
        public static readonly int MaxItemPrice = 250;
        public static readonly int MaxUploadedImages = 12;
        /// <summary>
        /// Together with ItemNameMustBeNoMore this gives name bounds of 3 and 128. If the minimum
        /// were raised past the maximum, no name could satisfy both.
        /// </summary>
        public static readonly int ItemNameMustBeAtLeast = 3;
        public static readonly int ItemNameMustBeNoMore = 128;
        public static readonly int ItemTagsMustBeNoMore = 2048;
        public static readonly int ItemMaterialsMustBeNoMore = 3;
        public static readonly int ItemVendorNameMustBeAtLeast = 3;
        public static readonly int ItemCategoryNameMustBeAtLeast = 3;
        public static readonly int ItemDescriptionMustBeNoMore = 2048;
        public static readonly int OnboardingCollectionId = 236401;
        public static readonly int TotalDropsThresholdForUnLimit = 5000;
        public static readonly int[] VendorKnownFilterExcludedIds = new[] { 1, 68, 290 };

        public static readonly string ApiKey = "YOUR_API_KEY";
        public static readonly string SiteUrl = "https://site.example/";
        
        /// <summary>
        /// Five addresses held in a fixed order. Readonly fixes only the array reference and not
        /// its elements, so an element written at run time would be seen by every reader of this
        /// shared list.
        /// </summary>
        public static readonly string[] BaseUrls = new[]
        {
            "https://api.example/",
            "https://reserve2.api.example/",
            "https://mirror.example/",
            "https://reserve.api.example/",
            "https://reserve.mirror.example/"
        };
        
        public static readonly string[] BaseNewsUrls = new[]
        {
            "https://news.api.example/",
            "https://news.mirror.example/"
        };

        public static readonly string[] UploaderBaseUrls = new[]
        {
            "https://api.example/"
        };

        /// <summary>
        /// These are static readonly rather than const, so code in other assemblies reads the value
        /// at run time. Changing a switch therefore takes effect after rebuilding only this
        /// assembly.
        /// </summary>
        public static readonly bool IsUploadItemVisible = true;
        public static readonly bool IsUploadItemMaterialEnabled = false;
        public static readonly bool IsFilterByFormsVisible = false;
        public static readonly bool IsFilterByGradesVisible = true;
        public static readonly bool IsFilterByMaterialsVisible = false;
        public static readonly bool IsFilterByTrianglesNumberVisible = true;

        public static readonly int ApiTimeoutInSeconds = 180;
        public static readonly int PingServerAttempts = 2;
        public static readonly int PingServerTimeoutInSeconds = 15;
        /// <summary>
        /// The normal check runs every 30 seconds. The two 15-second variants that follow halve
        /// that interval, so checks run twice as often in those cases.
        /// </summary>
        public static readonly int ConnectionCheckIntervalInSeconds = 30;
        public static readonly int ConnectionCheckIntervalOnDropInSeconds = 15;
        public static readonly int ConnectionCheckIntervalInSecondsOnAction = 15;
        public static readonly int RecheckEmailConfirmedIntervalInSeconds = 60;
        public static readonly int DownloadingLimitInMinute = 10; // requests per minute 
        /// <summary>
        /// The daily floor is 20 and the initial-subscription amount is 50. At the per-minute rate
        /// of 10 above, the floor of 20 can be reached within two minutes.
        /// </summary>
        public static readonly int MinDailyDownloadingLimit = 20;
        public static readonly int DailyDownloadingLimitOnInitialSubscription = 50;

        public static readonly int ShowNextItemDialogTopOffset = 50;
        public static readonly int ShowNextItemDialogLeftOffset = 50;
        public static readonly int ShowNextItemDialogRightOffset = 10;
        public static readonly int ShowNextItemDialogBottomOffset = 10;
        /// <summary>
        /// These are plain string keys. Changing the text changes the key itself, so values stored
        /// under the old name would no longer match the new one.
        /// </summary>
        public static readonly string UsedDropsAmplitudeFieldName = "UsedDrops";
        public static readonly string TotalUsedDropsAmplitudeFieldName = "TotalUsedDrops";
        public static readonly string TotalSessionCountAmplitudeFieldName = "TotalSessionCount";

        public static readonly string FixedCollectionNameHistory = "History";
        public static readonly string FixedCollectionNameFavorites = "Favorites";
        
        /// <summary>
        /// Each value equals its field name without the trailing "Key". The keys therefore stay
        /// distinct from one another as long as the field names do.
        /// </summary>
        public static readonly string LockSendToMaxHandlerKey = "LockSendToMaxHandler";
        public static readonly string LockDropFirstImageHandlerKey = "LockDropFirstImageHandler";
        public static readonly string LockItemDragAndDropHandlerKey = "LockItemDragAndDropHandler";
        public static readonly string LockImageDragAndDropHandlerKey = "LockImageDragAndDropHandler";
        public static readonly string ShowFilterAddRejectedHandlerKey = "ShowFilterAddRejectedHandler";
        public static readonly string EnableFilterAddRejectedHandlerKey = "EnableFilterAddRejectedHandler";
        public static readonly string CollapseButtonsInListPageHandlerKey = "CollapseButtonsInListPageHandler";

        /// <summary>
        /// A 14 by 5 grid in which each row holds one hue, running from lightest to darkest across
        /// the columns. A color's index equals row × 5 + column; for example, row 11, column 2
        /// gives 57. A rectangular array must fill every slot, so the last row holds near-black at
        /// column 0 and null in the other four. Code that walks the grid has to skip those nulls.
        /// </summary>
        public static readonly PaletteColor[,] FullPaletteColors = new PaletteColor[,]
        {
            //first color row
            {
                Rgb(204, 243, 252, 0), //0
                Rgb(115, 220, 244, 1), //1
                Rgb(35, 197, 235, 2), //2
                Rgb(0, 151, 186, 3), //3
                Rgb(0, 88, 109, 4) //4
            },
            //second color row
            {
                Rgb(172, 202, 255, 5), //5
                Rgb(118, 164, 244, 6), //6
                Rgb(37, 110, 235, 7), //7
                Rgb(0, 69, 188, 8), //8
                Rgb(0, 41, 111, 9) //9
            },
            //third color row
            {
                Rgb(193, 185, 252, 10), //10
                Rgb(114, 96, 245, 11), //11
                Rgb(43, 17, 235, 12), //12
                Rgb(20, 0, 196, 13), //13
                Rgb(11, 0, 93, 14) //14
            },
            //fourth color row
            {
                Rgb(215, 185, 252, 15), //15
                Rgb(163, 96, 245, 16), //16
                Rgb(115, 17, 235, 17), //17
                Rgb(76, 0, 169, 18), //18
                Rgb(42, 0, 93, 19) //19
            },

            //fifth color row
            {
                Rgb(232, 198, 219, 20), //20
                Rgb(208, 127, 177, 21), //21
                Rgb(193, 53, 139, 22), //22
                Rgb(141, 22, 95, 23), //23
                Rgb(79, 8, 52, 24) //24
            },

            //sixth color row
            {
                Rgb(240, 206, 206, 25), //25
                Rgb(219, 131, 139, 26), //26
                Rgb(207, 54, 67, 27), //27
                Rgb(162, 15, 28, 28), //28
                Rgb(97, 3, 12, 29) //29
            },
            
            // seventh color row
            {
                Rgb(244, 213, 204, 30), //30
                Rgb(227, 148, 125, 31), //31
                Rgb(219, 83, 43, 32), //32
                Rgb(174, 43, 5, 33), //33
                Rgb(102, 23, 0, 34) //34
            },
            // eighth color row
            {
                Rgb(249, 231, 203, 35), //35
                Rgb(238, 191, 118, 36), //36
                Rgb(234, 155, 32, 37), //37
                Rgb(182, 111, 0, 38), //38
                Rgb(106, 64, 0, 39) //39
            },
            // ninth color row
            {
                Rgb(254, 246, 213, 40), //40
                Rgb(245, 221, 125, 41), //41
                Rgb(235, 198, 45, 42), //42
                Rgb(196, 157, 0, 43), //43
                Rgb(118, 95, 0, 44) //44
            },
            // tenth color row
            {
                Rgb(249, 247, 212, 45), //45
                Rgb(236, 230, 129, 46), //46
                Rgb(230, 220, 44, 47), //47
                Rgb(190, 180, 0, 48), //48
                Rgb(113, 107, 0, 49) //49
            },
            // eleventh color row
            {
                Rgb(224, 233, 202, 50), //50
                Rgb(186, 208, 131, 51), //51
                Rgb(153, 192, 58, 52), //52
                Rgb(109, 143, 24, 53), //53
                Rgb(61, 83, 9, 54) //54
            },
            // twelfth color row
            {
                Rgb(182, 233, 206, 55), //55
                Rgb(73, 197, 131, 56), //56
                Rgb(9, 147, 74, 57), //57
                Rgb(21, 119, 67, 58), //58
                Rgb(6, 80, 41, 59) //59
            },
            // thirteenth color row
            {
                Rgb(255, 255, 255, 60), //60
                Rgb(220, 220, 220, 61), //61
                Rgb(192, 192, 192, 62), //62
                Rgb(128, 128, 128, 63), //63
                RgbWithBorder(40, 40, 40, 64) //64
            },
            // fourteenth color row, contains single column in slot 0
            {
                RgbWithBorder(1, 1, 1, 65),
                null,
                null,
                null,
                null
            }
        };

        /// <summary>
        /// A 3 by 5 grid with no null slots. Each entry's Indexes name the full-palette colors it
        /// replaces, and together the 15 entries list every index from 0 to 65 exactly once. Any
        /// full-palette color therefore maps to exactly one reduced color; for example, index 39
        /// belongs only to brown, and index 65 belongs only to the bordered black.
        /// </summary>
        public static readonly PaletteColor[,] ReducedPaletteColors = new PaletteColor[,]
        {
            // row 0
            {
                Rgb(0, 221, 245, 0, 1, 2, 3, 4, 5, 6), // blue (row 0)
                Rgb(16, 0, 201, 7, 8, 9, 12, 13, 14), // blue (row 1)
                Rgb(99, 6, 175, 10, 11, 15, 16, 17, 18, 19), // violet
                Rgb(232, 128, 180, 20, 21, 25, 26), // second pink
                Rgb(193, 53, 139, 22, 23, 24, 27), // pink
            },
            // row 1
            {
                Rgb(190, 6, 22, 28, 29, 33, 34), // red
                Rgb(119, 62, 0, 39), // brown
                Rgb(238, 140, 0, 31, 32, 36, 37, 38), // orange
                Rgb(255, 232, 203, 30, 35, 40, 45, 50), //light orange
                Rgb(237, 215, 0, 41, 42, 43, 44, 46, 47, 48, 49), // yellow
            },
            // row 2
            {
                Rgb(135, 193, 35, 51, 52, 53, 54), // light-green
                Rgb(0, 79, 33, 55, 56, 57, 58, 59), // green
                Rgb(129, 129, 129, 61, 62, 63, 64), // grey
                Rgb(255, 255, 255, 60), // white
                RgbWithBorder(1, 1, 1, 65) // black
            }
        };
    }
}
