/*
 * Request body with one description, sent under the field's own name because it has no
 * JsonProperty attribute.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [Serializable]
    public class CopymapDesBody
    {
        public string description;

        public CopymapDesBody(string description)
        {
            this.description = description;
        }
    }
}
