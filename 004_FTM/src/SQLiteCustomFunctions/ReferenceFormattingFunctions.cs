/*
 * Provides the FORMAT_SOURCE and FORMAT_SOURCE_TITLE SQLite scalar functions, which rebuild a
 * citation or master source from one query row and format it with a FormatInfo. The first argument
 * is a GUID string that finds a FormattingFunctionParameter in CustomFunctionParameterProvider.
 * Its SentColumnsOrderedList maps the column at list index i to args[i + 1], and extra values sit
 * at fixed offsets from the list's Count. The parameter also caches the last row ID and result.
 * MasterSourceProxy and RepositoryProxy are read-only adapters whose unsupported members throw
 * NotImplementedException, which Invoke catches.
 */
using System;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB.Objects;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions
{
    #region Source formatting custom function

    /// <summary>
    /// A user defined FORMAT_SOURCE function
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_SOURCE", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class SourceFormattingFunction : SQLiteFunction
    {
        /// <summary>
        /// Returns null in four cases: fewer than two arguments, an unparsable GUID, an unknown or
        /// wrongly typed parameter, or fewer than Count + 1 arguments. None of these early returns
        /// touch the cache.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if ((args == null) || (args.Length < 2))
            {
                return (null);
            }
            Guid guid;
            if (!Guid.TryParse(args[0] as string, out guid))
            {
                return (null); //internal error
            }
            FormattingFunctionParameter paramDescription = CustomFunctionParameterProvider.Instance[guid] as FormattingFunctionParameter;
            if (paramDescription == null)
            {
                return (null); //internal error
            }

            // With three listed columns, at least four arguments are needed: the GUID plus one per
            // column.
            if (args.Length < (paramDescription.SentColumnsOrderedList.Count + 1))
            {
                return (null);
            }

            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase)); //ensure exists
            long? id = null;
            try
            {
                // A null, DBNull or unconvertible ID leaves id null; the row is then still
                // formatted, but its result is not cached.
                id = Convert.ToInt64(args[index + 1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                //intentionally ignored
            }


            // The cache holds a single entry, so it only pays off for consecutive calls with the
            // same ID; any other ID replaces it once formatting finishes.
            if (id.HasValue)
            {
                //same row as last time, reuse the cached result
                if (id.Value == paramDescription.LastProccessedID)
                {
                    return (paramDescription.LastProccessedResult);
                }
            }

            string result = null;

            // Without a FormatInfo parameter the result stays null, and that null is cached for
            // the ID.
            if (paramDescription.Parameter != null)
            {
                var info = paramDescription.Parameter as FormatInfo;
                if (info != null)
                {
                    //Footnote
                    string footnote;
                    // TryGetValue fails only when the column is not listed, so a listed column
                    // holding NULL gives a null footnote and formatting goes on.
                    if (!TryGetValue(paramDescription, args, "Footnote", out footnote)) { return (null); }

                    //IncludeComment
                    index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("IncludeComment", StringComparison.OrdinalIgnoreCase)); //ensure exists
                    // IncludeComment must be listed and is read as an integer: NULL becomes 0,
                    // while an InvalidCastException from the conversion ends the call with null.
                    if (index < 0) { return (null); }
                    //NOTE: No need to convert to strings because we are accessing primitives anyway in this particular implemenation for performance reasons.
                    int includeComment = 0;
                    try
                    {
                        includeComment = ((args[index + 1] != null) && !DBNull.Value.Equals(args[index + 1])) ? IntegralUnboxing.ToInt32(args[index + 1]) : 0;
                    }
                    catch (InvalidCastException)
                    {
                        return (null); //failure to convert this to an int is an error.
                    }

                    //Abbreviated
                    string abbreviated;
                    if (!TryGetValue(paramDescription, args, "Abbreviated", out abbreviated)) { return (null); }

                    //Comment
                    string comment;
                    if (!TryGetValue(paramDescription, args, "Comment", out comment)) { return (null); }

                    //PageNumber
                    string pageNumber;
                    if (!TryGetValue(paramDescription, args, "PageNumber", out pageNumber)) { return (null); }

                    //Title
                    string titleResult = null;

                    //get the title if the object was sent, and is a string, everything else discard
                    object titleObject = args[paramDescription.SentColumnsOrderedList.Count];
                    // The title comes from args[Count], which is also the slot of the last listed
                    // column. With three listed columns, the title is args[3], and the source
                    // type, template data and call number are args[4] to args[6]. A non-string
                    // title becomes null through the as cast.
                    if ((titleObject != null) && !DBNull.Value.Equals(titleObject))
                    {
                        titleResult = titleObject as string;
                        //Intentionally discarding conversion failures, what we have is what we have.
                    }

                    long? sourceType = null;

                    titleObject = args[paramDescription.SentColumnsOrderedList.Count + 1];
                    if ((titleObject != null) && !DBNull.Value.Equals(titleObject))
                    {
                        try
                        {
                            // Only a FormatException aborts with null here; other conversion
                            // exceptions propagate.
                            sourceType = Convert.ToInt64(titleObject);
                        }
                        catch (FormatException)
                        {
                            return (null);
                        }
                    }

                    object[] templateData = null;
                    titleObject = args[paramDescription.SentColumnsOrderedList.Count + 2];
                    if ((titleObject != null) && !DBNull.Value.Equals(titleObject))
                    {
                        // The template text goes to NextDbMasterSource.DeserializeTemplateData; a
                        // non-string value reaches it as null through the as cast.
                        templateData = NextDbMasterSource.DeserializeTemplateData(titleObject as string);                   
                    }

                    string callNumber = null;
                    titleObject = args[paramDescription.SentColumnsOrderedList.Count + 3];
                    if ((titleObject != null) && !DBNull.Value.Equals(titleObject))
                    {
                        callNumber = titleObject as string;
                    }

                    // includeComment is passed on as the integer read above, not as a bool.
                    var source = new CitationProxy(footnote, includeComment, abbreviated, 
                        comment, pageNumber, sourceType, titleResult, templateData, callNumber);
                    try
                    {
                        // The format string is null, so the FormatInfo chooses the layout. A
                        // NotImplementedException leaves result null, while any other exception is
                        // rethrown unchanged.
                        result = info.Format(null, source, null);
                    }
                    catch (NotImplementedException)
                    {
                        //ignore
                    }
                    catch
                    {
                        throw;
                    }

                }
            }

            // The result, null or not, replaces the cached entry only when this row had a usable
            // ID.
            if (id.HasValue)
            {
                paramDescription.LastProccessedID = id.Value;
                paramDescription.LastProccessedResult = result; //BOX
            }

            return (result);
        }

        /// <summary>
        /// Finds columnTitle case-insensitively in the sent column list and reads args[index + 1].
        /// Returns false only when the column is not listed. NULL, DBNull or a value that cannot be
        /// cast to T still returns true with default(T). With T as string, an integer in the slot
        /// gives null rather than an exception. The cast does no numeric conversion, so a boxed
        /// long read as int also fails and yields 0.
        /// </summary>
        private static bool TryGetValue<T>(FormattingFunctionParameter paramDescription, object[] args, string columnTitle, out T value)
        {
            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals(columnTitle, StringComparison.OrdinalIgnoreCase));
            if (index < 0) { value = default(T); return (false); }

            //NOTE: No need to convert to strings because we are accessing primitives anyway in this particular implemenation for performance reasons.
            if ((args[index + 1] != null) && !DBNull.Value.Equals(args[index + 1]))
            {
                try
                {
                    value = (T)args[index + 1];
                }
                catch
                {
                    value = default(T);
                }
            }
            else
            {
                value = default(T);
            }

            return (true);
        }
    }

    #endregion

    #region Source title formatting

    /// <summary>
    /// A user defined FORMAT_SOURCE_TITLE function.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_SOURCE_TITLE", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class SourceTitleFormattingFunction : SQLiteFunction
    {
        /// <summary>
        /// FORMAT_SOURCE_TITLE runs the same GUID, length and cache checks as FORMAT_SOURCE. It
        /// then starts from the raw Title column value and, when a FormatInfo is available,
        /// replaces it with the formatted master source. Without a FormatInfo, the raw title is
        /// returned and cached unchanged.
        /// </summary>
        public override object Invoke(object[] args)
        {
            if ((args == null) || (args.Length < 2))
            {
                return (null);
            }
            Guid guid;
            if (!Guid.TryParse(args[0] as string, out guid))
            {
                return (null); //internal error
            }
            FormattingFunctionParameter paramDescription = CustomFunctionParameterProvider.Instance[guid] as FormattingFunctionParameter;
            if (paramDescription == null)
            {
                return (null); //internal error
            }

            if (args.Length < (paramDescription.SentColumnsOrderedList.Count + 1))
            {
                return (null);
            }

            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase)); //ensure exists
            long? id = null;
            try
            {
                id = Convert.ToInt64(args[index + 1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                //intentionally ignored
            }


            if (id.HasValue)
            {
                //same row as last time, reuse the cached result
                if (id.Value == paramDescription.LastProccessedID)
                {
                    return (paramDescription.LastProccessedResult);
                }
            }

            // A Title column that is not listed returns null before any formatting; a non-string
            // title value becomes null through the as cast.
            int titleIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("Title", StringComparison.OrdinalIgnoreCase));
            if (titleIndex < 0)
            {
                return (null);
            }

            string result = args[titleIndex + 1] as string;


            if (paramDescription.Parameter != null)
            {
                var info = paramDescription.Parameter as FormatInfo;
                if (info != null)
                {
                    int sourceTypeIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("SourceType", StringComparison.OrdinalIgnoreCase));
                    if (sourceTypeIndex < 0) { return (null); }

                    long sourceType = 0;
                    try 
                    {
                        // DBNull gives source type 0, and Convert.ToInt64 also returns 0 for a
                        // plain null. Only a FormatException aborts with null.
                        sourceType = DBNull.Value.Equals(args[sourceTypeIndex + 1]) ? 0 : Convert.ToInt64(args[sourceTypeIndex + 1]);
                    }
                    catch(FormatException)
                    {
                        return(null);
                    }
                      
                    string templateDataSerialized;
                    // TemplateData must be listed; deserialization only runs when the column held
                    // a string.
                    if (!TryGetValue(paramDescription, args, "TemplateData", out templateDataSerialized)) { return (null); }
                    object[] templateData = templateDataSerialized != null ? NextDbMasterSource.DeserializeTemplateData(templateDataSerialized) : null;

                    string author;
                    if (!TryGetValue<string>(paramDescription, args, "Author", out author)) { return (null); }

                    string publisherLocation;
                    if (!TryGetValue<string>(paramDescription, args, "PublisherLocation", out publisherLocation)) { return (null); }

                    string publisherName;
                    if (!TryGetValue<string>(paramDescription, args, "PublisherName", out publisherName)) { return (null); }

                    string publishDate;
                    if (!TryGetValue<string>(paramDescription, args, "PublishDate", out publishDate)) { return (null); }

                    // RepositoryID must be listed, but its value is only tested for NULL and is
                    // not passed to the proxy.
                    int repositoryIdIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("RepositoryID", StringComparison.OrdinalIgnoreCase));
                    if (repositoryIdIndex < 0) { return (null); }

                    IRepository repository = null;
                    if ((args[repositoryIdIndex + 1] != null) && !DBNull.Value.Equals(args[repositoryIdIndex + 1]))
                    {
                        
                        string repoName = null, repoAddress = null;
                        //NOTE: No need to convert to strings because we are accessing primitives anyway in this particular implemenation for performance reasons.
                        object repoName_repoAddress = args[paramDescription.SentColumnsOrderedList.Count];
                        repoName = DBNull.Value.Equals(repoName_repoAddress) ? null : (repoName_repoAddress as string);
                        repoName_repoAddress = args[paramDescription.SentColumnsOrderedList.Count + 1];
                        repoAddress = DBNull.Value.Equals(repoName_repoAddress) ? null : (repoName_repoAddress as string);
                        
                        // A repository is built only if the name or address has non-whitespace
                        // text; a blank name with a null address leaves repository null.
                        if (!String.IsNullOrWhiteSpace(repoName) || !String.IsNullOrWhiteSpace(repoAddress))
                        {
                            repository = new RepositoryProxy(repoName, repoAddress);
                        }
                    }

                    // result still holds the raw title here, and it becomes the proxy's Title for
                    // both ISource and IMasterSource.
                    var masterSource = new MasterSourceProxy(result, sourceType, templateData, author, publisherLocation, publisherName, publishDate, repository);
                    try
                    {
                        // A NotImplementedException keeps result as the raw title rather than
                        // null, and other exceptions propagate.
                        result = info.Format(null, masterSource, null);
                    }
                    catch (NotImplementedException)
                    {
                        //ignore
                    }

                }
            }

            
            if (id.HasValue)
            {
                paramDescription.LastProccessedID = id.Value;
                paramDescription.LastProccessedResult = result; //BOX
            }

            return (result);
        }

        /// <summary>
        /// Same contract as the FORMAT_SOURCE helper: it returns false only for an unlisted column,
        /// and gives default(T) for NULL, DBNull or a failed cast.
        /// </summary>
        private static bool TryGetValue<T>(FormattingFunctionParameter paramDescription, object[] args, string columnTitle, out T value)
        {
            var index = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals(columnTitle, StringComparison.OrdinalIgnoreCase));
            if (index < 0) { value = default(T); return (false); }

            //NOTE: No need to convert to strings because we are accessing primitives anyway in this particular implemenation for performance reasons.
            if ((args[index + 1] != null) && !DBNull.Value.Equals(args[index + 1]))
            {
                try
                {
                    value = (T)args[index + 1];
                }
                catch
                {
                    value = default(T);
                }
            }
            else
            {
                value = default(T);
            }

            return (true);
        }
    }

    /// <summary>
    /// Read-only adapter handed to the FormatInfo, holding the title, source type, template data,
    /// author, publisher details and repository from one row. Those getters return the stored
    /// values. Setters, ID, PID, comments, call number, Equals and Create throw
    /// NotImplementedException, which Invoke catches.
    /// </summary>
    internal class MasterSourceProxy : IMasterSource, ISource, ITemplatized, IFormattableEx
    {
        private string _title;
        /// <summary>
        /// Also exposed as ITemplatized.TemplateId after a cast to int.
        /// </summary>
        private long _sourceType;
        private object[] _templateData;
        private string _author;
        private string _publisherLocation;
        private string _publisherName;
        private string _publishDate;
        /// <summary>
        /// Null when the row had no repository ID or had only a blank name and address.
        /// </summary>
        private IRepository _repository;

        public MasterSourceProxy(string Title,
                                long sourceType,
                                object[] templateData,
                                string author,
                                string publisherLocation,
                                string publisherName,
                                string publishDate,
                                IRepository repository)
        {
            _title = Title;
            _sourceType = sourceType;
            _templateData = templateData;
            _author = author;
            _publisherLocation = publisherLocation;
            _publisherName = publisherName;
            _publishDate = publishDate;
            _repository = repository;
        }
        #region IMasterSource Members

        string IMasterSource.Author
        {
            get
            {
                return (_author);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        // ISource names these as IMasterSource does.
        string ISource.Author { get { return (_author); } set { throw new NotImplementedException(); } }
        string ISource.PublisherName { get { return (_publisherName); } set { throw new NotImplementedException(); } }
        string ISource.PublisherLocation { get { return (_publisherLocation); } set { throw new NotImplementedException(); } }
        string ISource.PublishDate { get { return (_publishDate); } set { throw new NotImplementedException(); } }

        /// <summary>
        /// Call number has no backing value, so reading it through either interface throws; if a
        /// formatter reads it, Invoke keeps the raw title.
        /// </summary>
        string ISource.CallNumber
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IMasterSource.CallNumber
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IMasterSource.Comment
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string ISource.Comments
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        object[] ITemplatized.Data
        {
            get
            {
                return(_templateData);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        FormatInfo IFormattableEx.Formatter
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        SourceID IIdentifiable<SourceID>.ID
        {
            get { throw new NotImplementedException(); }
        }

        SourceID ISource.PID
        {
            get { throw new NotImplementedException(); }
        }

        SourceID IMasterSource.PID
        {
            get { throw new NotImplementedException(); }
        }

        string IMasterSource.PublishDate
        {
            get
            {
                return(_publishDate);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IMasterSource.PublisherLocation
        {
            get
            {
                return (_publisherLocation);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IMasterSource.PublisherName
        {
            get
            {
                return(_publisherName);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Only the ISource view returns the repository; the IMasterSource.Repository getter below
        /// throws instead.
        /// </summary>
        IRepository ISource.Repository
        {
            get
            {
                return(_repository);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        IRepository IMasterSource.Repository
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The cast narrows the long source type; for example, a source type of 7 gives template ID
        /// 7.
        /// </summary>
        int ITemplatized.TemplateId
        {
            get
            {
                return((int)_sourceType);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string ISource.Title
        {
            get
            {
                return (_title);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IMasterSource.Title
        {
            get
            {
                return(_title);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        IRepository IFactory<IRepository, RepositoryData>.Create(RepositoryData data)
        {
            throw new NotImplementedException();
        }

        bool IEquatable<ISource>.Equals(ISource other)
        {
            throw new NotImplementedException();
        }

        bool IEquatable<IMasterSource>.Equals(IMasterSource other)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// These ToString overloads format with TemplatizedSourceFormatInfo.Default, not with the
        /// FormatInfo that Invoke took from the function parameter.
        /// </summary>
        string IFormattableEx.ToString()
        {
            return (TemplatizedSourceFormatInfo.Default.Format(null, this, null));
        }

        string IFormattableEx.ToString(IFormatProvider formatProvider)
        {
            return (TemplatizedSourceFormatInfo.Default.Format(null, this, formatProvider));
        }

        string IFormattableEx.ToString(string format)
        {
            return (TemplatizedSourceFormatInfo.Default.Format(format, this, null));
        }
        #region IFormattable Members

        string IFormattable.ToString(string format, IFormatProvider formatProvider)
        {
            return (TemplatizedSourceFormatInfo.Default.Format(format, this, formatProvider));
        }

        #endregion
    }

    /// <summary>
    /// Minimal IRepository carrying only a name and address for formatting. Email, phone, ID,
    /// Update, Equals and every setter throw NotImplementedException.
    /// </summary>
    internal class RepositoryProxy : IRepository
    {
        private string _name;
        private string _address;

        public RepositoryProxy(string name, string address)
        {
            _name = name;
            _address = address;
        }

        #region IRepository Members

        string IRepository.Address
        {
            get
            {
                return(_address);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IRepository.Email
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        RepositoryID IIdentifiable<RepositoryID>.ID
        {
            get { throw new NotImplementedException(); }
        }

        string IRepository.Name
        {
            get
            {
                return(_name);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IRepository.Phone
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void Update(RepositoryData data)
        {
            throw new NotImplementedException();
        }

        bool IEquatable<IRepository>.Equals(IRepository other)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    #endregion
}
