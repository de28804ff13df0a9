namespace VGEntity
{
    //Class for languages
    public class Language
    {
        //Variables
        private string mstrAbbreviation;
        /// <summary>
        /// These strings start as null and no setter validates or trims, so callers must handle
        /// null or empty values.
        /// </summary>
        private string mstrNativeName;
        private string mstrUserId;
        private string mstrName;
        /// <summary>
        /// Not initialised, so a new Language reports File, the enum's zero value, rather than None
        /// until a type is set.
        /// </summary>
        private RepositoryType menmRepositoryType;


        /// <summary>
        /// Language abbreviation
        /// </summary>
        public string Abbreviation
        {
            get{ return mstrAbbreviation; }
            set { mstrAbbreviation = value; }
        }

        /// <summary>
        /// Native language name
        /// </summary>
        public string NativeName
        {
            get { return mstrNativeName; }
            set { mstrNativeName = value; }
        }

        /// <summary>
        /// User identification ID
        /// </summary>
        public string UserId
        {
            get { return mstrUserId; }
            set { mstrUserId = value; }
        }

        /// <summary>
        /// Language name
        /// </summary>
        public string Name
        {
            get { return mstrName; }
            set { mstrName = value; }
        }

        /// <summary>
        /// Repository type (file, SQL Server, Oracle or none)
        /// </summary>
        public RepositoryType RepositoryType
        {
            get { return menmRepositoryType; }
            set { menmRepositoryType = value; }
        }
    }
}
