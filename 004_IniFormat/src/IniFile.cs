namespace IniFormat {
    /// <summary>
    /// A class which understands Windows *.ini files.
    /// </summary>
    public class IniFile : System.ICloneable {
        private System.String _file;
        private Utilities.ListHashTable _categories;

        /// <summary>
        /// Gets or sets the name of the file with which this <see cref="IniFile"/> is
        /// associated with.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> specifying the file name.
        /// </value>
        public System.String FileName {
            get { return _file; }
            set { _file = value; }
        }

        /// <summary>
        /// Gets or sets a value for the item specified by a category and
        /// item name.
        /// </summary>
        /// <param name="pCategory">
        /// The category of the value.
        /// </param>
        /// <param name="pValueName">
        /// The name of the value.
        /// </param>
        /// <returns>
        /// A <see cref="System.String"/> containing the value for the
        /// item <paramref name="pValueName"/> in the category <paramref name="pCategory"/>.
        /// If the item or the category are not known to this <see cref="IniFile"/>,
        /// then <c>null</c> is returned.
        /// </returns>
        public System.String this[System.String pCategory, System.String pValueName] {
            get {
                if ( !_categories.Contains(pCategory) ) {
                    return null;
                }
                Utilities.ListHashTable category = (Utilities.ListHashTable)_categories[pCategory];
                // A value can be null when it was set to null, so a null result does not prove the
                // key is missing.
                if ( !category.Contains(pValueName) ) {
                    return null;
                }
                return (System.String)category[pValueName];
            }
            set {
                // Setting a value creates its section on demand, so assigning to an unknown
                // section is never an error.
                if ( !_categories.Contains(pCategory) ) {
                    _categories[pCategory] = new Utilities.ListHashTable();
                }
                Utilities.ListHashTable category = (Utilities.ListHashTable)_categories[pCategory];
                category[pValueName] = value;
            }
        }

        /// <summary>
        /// Gets the number of known key value pairs.
        /// </summary>
        public System.Int32 Count {
            get {
                System.Int32 count = 0;
                // This sums the entries of each section, so a section with no entries adds
                // nothing.
                foreach ( Utilities.ListHashTable category in _categories.Values ) {
                    count += category.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Creates a new <see cref="IniFile"/> object.
        /// </summary>
        /// <param name="pFileName"></param>
        public IniFile(System.String pFileName) {
            _categories = new Utilities.ListHashTable();
            _file = pFileName;
        }

        /// <summary>
        /// Gets all categories that are known to this <see cref="IniFile"/>.
        /// </summary>
        /// <returns>
        /// An array of <see cref="System.String"/> containing the category names.
        /// </returns>
        public System.String[] GetAllCategories() {
            System.String[] categories = new System.String[_categories.Count];
            System.Int32 i = 0;
            foreach ( System.String category in _categories.Keys ) {
                categories[i] = category;
                ++i;
            }
            return categories;
        }

        /// <summary>
        /// Retrieves all value names and values which are associated with
        /// a specified category.
        /// </summary>
        /// <param name="pCategory">
        /// The category whose values should be retrieved.
        /// </param>
        /// <returns>
        /// A two dimensional array containing the category's value names
        /// and the values, <c>arr[0,0]</c> contains the first value name
        /// and <c>arr[0,1]</c> contains the first value of the first value name.
        /// If the category is not known to this instance of <see cref="IniFile"/>,
        /// an empty array is returned.
        /// </returns>
        public System.String[,] GetAllValues(System.String pCategory) {
            // This path depends on the indexer of _categories returning null for an unknown
            // section. That is what makes the empty 0 by 2 array come back.
            Utilities.ListHashTable category = (Utilities.ListHashTable)_categories[pCategory];
            if ( category == null ) {
                return new System.String[0, 2];
            }
            System.String[,] values = new System.String[category.Count, 2];
            System.Int32 i = 0;
            foreach ( System.String key in category.Keys ) {
                values[i, 0] = key;
                values[i, 1] = (System.String)category[key];
                ++i;
            }
            return values;
        }

        /// <summary>
        /// Retrieves all categories, value names and values.
        /// </summary>
        /// <returns>
        /// A two dimensional array containing the categories which are available,
        /// the value names and the values.
        /// <c>arr[0,0]</c> contains the first category, <c>arr[0, 1]</c> its first
        /// value name and <c>arr[0, 2]</c> its first value.
        /// </returns>
        public System.String[,] GetAllValues() {
            // The array is sized by Count, which relies on every entry being reached exactly once
            // by the nested loops below.
            System.String[,] values = new System.String[Count, 3];
            System.Int32 i = 0;
            foreach ( System.String key1 in _categories.Keys ) {
                Utilities.ListHashTable category = (Utilities.ListHashTable)_categories[key1];
                foreach ( System.String key2 in category.Keys ) {
                    values[i, 0] = key1;
                    values[i, 1] = key2;
                    values[i, 2] = (System.String)category[key2];
                    ++i;
                }
            }
            return values;
        }

        /// <summary>
        /// Saves all known category, value pairs to a <see cref="System.IO.TextWriter"/> which
        /// has been passed as an argument.
        /// </summary>
        /// <param name="pWriter">
        /// A <see cref="System.IO.TextWriter"/> to which the category, value pairs are saved.
        /// </param>
        /// <returns>
        /// <c>true</c> if all data can be written to the <see cref="System.IO.TextWriter"/>,
        /// otherwise <c>false</c>.
        /// </returns>
        public System.Boolean Save(System.IO.TextWriter pWriter) {
            // Every write error is caught and reported as false, but lines already written stay in
            // the writer.
            try {
                foreach ( System.String category in _categories.Keys ) {
                    // Section names are written without Encode, so a name holding a newline would
                    // not read back as the same section.
                    pWriter.WriteLine("[" + category + "]");
                    Utilities.ListHashTable itemsInCategory = (Utilities.ListHashTable)_categories[category];
                    foreach ( System.String key in itemsInCategory.Keys ) {
                        pWriter.WriteLine(Encode(key) + "=" + Encode((System.String)itemsInCategory[key] ?? ""));
                    }
                }
            } catch ( System.Exception e ) {
                System.Console.WriteLine(e.GetType().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves all known category, value pairs to a file named with
        /// this <see cref="IniFile"/>.
        /// </summary>
        /// <returns>
        /// <c>true</c> if all data could be written, otherwise <c>false</c>.
        /// </returns>
        public System.Boolean Save() {
            System.IO.StreamWriter writer = null;
            System.Boolean success = false;
            try {
                // The file is overwritten, not appended to.
                writer = new System.IO.StreamWriter(_file);
                success = Save(writer);
            } catch ( System.Exception e ) {
                System.Console.WriteLine(e.GetType().Name + ": " + e.Message + System.Environment.NewLine + e.StackTrace);
                return false;
            }
            // The writer is closed only on the success path. Closing it flushes the text to the
            // file, so the data may not be complete on disk before this point.
            if ( writer != null ) {
                writer.Close();
            }
            return success;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> containing all data which this
        /// <see cref="IniFile"/> instance currently holds.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> containing all category, value pairs this
        /// <see cref="IniFile"/> instance knows about formatted so that it can
        /// be saved to a file and be loaded into another <see cref="IniFile"/> instance.
        /// </returns>
        public System.String Dump() {
            try {
                // The text is written into a memory buffer and then read back as UTF-8, the
                // encoding the writer uses.
                System.IO.StreamWriter writer = new System.IO.StreamWriter(new System.IO.MemoryStream());
                Save(writer);
                // Flush is needed before ToArray, or text still held by the writer would be left
                // out of the bytes.
                writer.Flush();
                System.Byte[] bytes = ((System.IO.MemoryStream)writer.BaseStream).ToArray();
                writer.Close();
                return new System.Text.UTF8Encoding().GetString(bytes);
            } catch ( System.Exception ) {
                return null;
            }
        }

        /// <summary>
        /// Infuses the <see cref="IniFile"/> instance with category, value pairs.
        /// </summary>
        /// <param name="pReader">
        /// A <see cref="System.IO.TextReader"/> from which the category, value pairs are
        /// retrieved.
        /// </param>
        /// <returns>
        /// <c>true</c> if the category, value pairs could be retrieved,
        /// otherwise <c>false</c>.
        /// </returns>
        public System.Boolean Load(System.IO.TextReader pReader) {
            try {
                System.String category = null;
                // ReadLine strips both "\r\n" and "\n" endings, so escaped \r and \n inside values
                // are the only way line breaks survive.
                for ( System.String line; (line = pReader.ReadLine()) != null; ) {
                    // A header is recognised only when the whole line starts with '[' and ends
                    // with ']'. A line like "[a]b" is read as a key/value line or skipped.
                    if ( line.StartsWith("[") && line.EndsWith("]") ) {
                        // The section name is everything between the outer brackets, taken without
                        // trimming or decoding. A line of just "[]" gives an empty section name.
                        category = line.Substring(1, line.Length - 2);
                        continue;
                    }
                    // Lines before the first section header, and lines without '=', are skipped,
                    // so comment lines and blank lines are dropped on load.
                    if ( ( category != null ) && line.IndexOf('=') >= 0 ) {
                        // Splitting into at most two parts keeps any further '=' inside the value.
                        // Example: "a=b=c" gives key "a" and value "b=c".
                        System.String[] kvPair = line.Split(new System.Char[] { '=' }, 2);
                        // Later duplicates of the same key in the same section overwrite earlier
                        // ones. Loading merges into the existing contents rather than clearing
                        // them first.
                        this[category, Decode(kvPair[0])] = Decode(kvPair[1]);
                    }
                }
            } catch ( System.Exception ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load category value pairs from a file whose name is associated
        /// with this <see cref="IniFile"/> instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the category, value pairs could be retrieved,
        /// otherwise <c>false</c>.
        /// </returns>
        public System.Boolean Load() {
            System.IO.StreamReader reader = null;
            System.Boolean success = false;
            try {
                // Load() reads the file into the current contents and keeps entries already held.
                reader = new System.IO.StreamReader(_file);
                success = Load(reader);
            } catch ( System.Exception ) {
                success = false;
            }
            if ( reader != null ) {
                reader.Close();
            }
            return success;
        }

        /// <summary>
        /// Infuses the <see cref="IniFile"/> instance with category, value pairs
        /// retrieved from a <see cref="System.String"/>.
        /// </summary>
        /// <param name="pIniString">
        /// A <see cref="System.String"/> containing formatted category, value pairs.
        /// </param>
        /// <returns>
        /// <c>true</c> if the category, value pairs could be retrieved,
        /// otherwise <c>false</c>.
        /// </returns>
        public System.Boolean Load(System.String pIniString) {
            System.IO.StreamReader reader = null;
            System.Boolean success = false;
            try {
                // The string is turned into UTF-8 bytes before reading, the encoding the reader
                // expects by default.
                System.Byte[] bytes = new System.Text.UTF8Encoding().GetBytes(pIniString);
                reader = new System.IO.StreamReader(new System.IO.MemoryStream(bytes));
                success = Load(reader);
            } catch ( System.Exception ) {
                return false;
            }
            if ( reader != null ) {
                reader.Close();
            }
            return success;
        }

        /// <summary>
        /// Creates a deep copy of this <see cref="IniFile"/> instance.
        /// </summary>
        /// <returns>
        /// An exact copy of this instance.
        /// </returns>
        public System.Object Clone() {
            // Copies go through the indexer, so each section is created again from its entries. A
            // section with no entries does not appear in GetAllValues and is not copied.
            IniFile cloned = new IniFile(FileName);
            System.String[,] vals = GetAllValues();
            for ( System.Int32 i = 0; i < vals.GetLength(0); ++i ) {
                // Values are strings, so the copy shares no changeable state with this instance.
                cloned[vals[i, 0], vals[i, 1]] = vals[i, 2];
            }
            return cloned;
        }

        /// <summary>
        /// Escapes the backslash first so the backslashes added for newline, carriage return and
        /// tab are not doubled again. Example: a tab becomes the two characters \t, and a literal
        /// \t in the input becomes \\t, which Decode turns back into \t.
        /// </summary>
        private static System.String Encode(System.String pStr) {
            pStr = pStr.Replace(@"\", @"\\");
            pStr = pStr.Replace("\n", @"\n");
            pStr = pStr.Replace("\r", @"\r");
            pStr = pStr.Replace("\t", @"\t");
            return pStr;
        }

        /// <summary>
        /// Reverses Encode by recursing on the rest of the string after each escape. Only the first
        /// backslash is handled per call, so a trailing lone backslash is kept as is, and an
        /// unknown pair such as \x is copied through unchanged with both characters.
        /// </summary>
        private static System.String Decode(System.String pStr) {
            System.Int32 index = pStr.IndexOf('\\');
            if ( ( index >= 0 ) && ( index < pStr.Length - 1 ) ) {
                switch ( pStr[index + 1] ) {
                    case '\\': return pStr.Substring(0, index) + @"\" + Decode(pStr.Substring(index + 2));
                    case 'n': return pStr.Substring(0, index) + "\n" + Decode(pStr.Substring(index + 2));
                    case 'r': return pStr.Substring(0, index) + "\r" + Decode(pStr.Substring(index + 2));
                    case 't': return pStr.Substring(0, index) + "\t" + Decode(pStr.Substring(index + 2));
                    // Both characters of the unknown pair are kept and decoding resumes after
                    // them, so the character after the backslash is never read as the start of
                    // another escape.
                    default: return pStr.Substring(0, index + 2) + Decode(pStr.Substring(index + 2));
                }
            }
            return pStr;
        }
    }
}
