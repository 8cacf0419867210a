namespace pelvovio.model
{
    /// <summary>
    /// Setting constants.
    /// </summary>
    public class SIF2
    {
        /// <summary>
        /// Content type codes of the reference material, as SettingInfo.CONTENT_TYPE.
        /// </summary>
        public class Content
        {
            public const short DIAGRAM_INTRO = 4;
            public const short DIAGRAM_PERSON = 5;
            public const short DIAGRAM_ARTICLES = 6;
            public const short DIAGRAM_MAP = 7;
            public const short DIAGRAM_TABLE = 8;
            public const short DIAGRAM_OTHER = 9;
        }
    }
}
