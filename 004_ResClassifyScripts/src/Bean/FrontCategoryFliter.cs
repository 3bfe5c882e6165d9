/*
 * Filter holding a dimension id and a tag id, set by chainable setters that return the same
 * object. Both values stay null until their setter is called.
 */
namespace ResClassify.Scripts.Bean
{
    using UnityEngine;
    using UnityEngine.UI;
    using Newtonsoft.Json;
    public class FrontCategoryFliter
    {

        public FrontCategoryFliter SetDimensionId(string dimensionId)
        {
            this.dimensionId = dimensionId;
            return this;
        }

        public FrontCategoryFliter SetTagId(string tagId)
        {
            this.tagId = tagId;
            return this;
        }

        public string dimensionId { get; set; }
        public string tagId { get; set; }
    }
}
