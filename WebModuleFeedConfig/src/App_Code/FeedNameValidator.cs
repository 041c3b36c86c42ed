using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebModuleFeedConfig.Models;

namespace WebModuleFeedConfig.App_Code
{
    /// <summary>
    /// Checks a name for a feed: the FeedConfig module stores a feed in a file named after it, so the name must be given,
    /// fit in a file name, and not be the name of another feed (in any case).
    /// </summary>
    public class FeedNameValidator
    {
        private readonly IEnumerable<SelectableFeed> existingFeeds;

        public FeedNameValidator(IEnumerable<SelectableFeed> existingFeeds)
        {
            this.existingFeeds = existingFeeds ?? Enumerable.Empty<SelectableFeed>();
        }

        public bool IsValid { get; private set; }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// With mustBeNew, a name that an existing feed has is refused.
        /// </summary>
        public void Validate(string name, bool mustBeNew)
        {
            ErrorMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                ErrorMessage = "Please enter a name";
            }
            else if (name.IndexOfAny(Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray()) >= 0)
            {
                ErrorMessage = "A feed name may not hold any of the characters < > : \" / \\ | ? *";
            }
            else if (mustBeNew && existingFeeds.Any(feed => string.Equals(feed.FeedName, name, System.StringComparison.OrdinalIgnoreCase)))
            {
                ErrorMessage = "A feed named \"" + name + "\" already exists";
            }
            IsValid = ErrorMessage.Length == 0;
        }
    }
}
