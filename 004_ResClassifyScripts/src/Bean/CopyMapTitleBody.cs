/*
 * Request body with one title; it has no JsonProperty attribute, so the field is sent under its
 * own name.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [Serializable]
    public class CopyMapTitleBody
    {
        public string title;

        public CopyMapTitleBody(string title)
        {
            this.title = title;
        }
    }
}
