/*
 * Collects the part URLs of an MRAID ad response: the template URL plus every non-blank cacheable
 * replacement. It drops duplicate URLs and adds the rest to the shared model's PartsUrls for later
 * download. All of this happens in the constructor, after the base constructor has subscribed to
 * request completions.
 */
using System;
using System.Collections.Generic;
using ObleNex.Models.CreativeBundles;
using ObleNex.Models.ServerModels.Responses;
using System.Linq;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Controllers.ControllerInterfaces.Creatives;

namespace ObleNex.Controllers.CreativeBundles.CreativeBundleLoaders
{
    internal class MraidBundleLoaderController :
        BaseBundleLoaderController,
        ICreativeBundleLoaderController
    {
        public MraidBundleLoaderController(AdResponse adResponse, CreativeBundleModel model, string placementName, string folderName) : base(adResponse, model, placementName, folderName)
        {
            Dictionary<string, string> urls = GetAllUrls(adResponse, model);

            urls = RemoveDuplicateUrls(urls);

            foreach (string key in urls.Keys)
            {
                // TryAdd leaves any existing entry with the same key unchanged.
                model.PartsUrls.TryAdd(key, urls[key]);
            }
        }

        private Dictionary<string, string> RemoveDuplicateUrls(Dictionary<string, string> dict)
        {
            // The result is keyed by URL and no longer by the original name. For example,
            // {templateURL: a.zip, logo: b.png, icon: b.png} becomes {a.zip: a.zip, b.png: b.png}.
            Dictionary<string, string> result = dict.GroupBy(pair => pair.Value)
                                        .ToDictionary(group => group.Key, group => group.First().Value);

            return result;
        }

        private Dictionary<string, string> GetAllUrls(AdResponse adResponse, CreativeBundleModel model)
        {
            Dictionary<string, string> returnValues = new Dictionary<string, string>();
            
            // The template URL is always the first entry, under the key templateURL, and is not
            // checked for blank values.
            returnValues.Add("templateURL", adResponse.TemplateUrl);

            foreach (string key in adResponse.CacheableReplacements.Keys)
            {
                adResponse.CacheableReplacements.TryGetValue(key, out string value);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        // Add throws on a duplicate key, such as a replacement also named
                        // templateURL. That entry is then skipped and the whole bundle is marked
                        // BAD.
                        returnValues.Add(key, value);
                    }
                    catch(Exception e)
                    {
                        Instrumentation.LogException(e);
                        Instrumentation.LogError(string.Format("Bad cacheable replacement {0} : {1}", key, value));
                        model.Status = CreativeBundleModel.AdBundleState.BAD;
                    }
                }
            }

            return returnValues;
        }
    }
}
