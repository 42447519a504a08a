/*
 * Holds a named list of extended APDUs (a command plus its expected answer) and moves it to and
 * from XML files with XmlSerializer. CreateApduLibrary either deserializes an existing file,
 * records its path and sorts the entries by name, or returns an empty library when the name is
 * empty or the file is absent; a parse error shows a modal message and yields null.
 * SaveApduLibrary writes indented UTF-8 XML and then remembers the path. The default path lives in
 * the persistent library directory, where LibConfiguration writes the bundled default files when
 * they are missing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using MPModel.Resources;
using MPModel.Tools.Wpf;

using LanraRa.Libraries.Configuration;
using LanraRa.Properties;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace LanraRa.Libraries.ApduLibrary
{
    /// <summary>
    /// Class Apdu Library
    /// </summary>
    public class CApduLibrary
    {
        #region Constructors

        /// <summary>
        /// Also the constructor XmlSerializer uses; resolving the default path may write the
        /// default resource files to disk as a side effect.
        /// </summary>
        public CApduLibrary()
	    {
		    m_apduList = new List<CExtApdu>();
		    m_filename = GetDefaultApduLibraryFilename();
	    }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later changes by the caller
        /// show in this library.
        /// </summary>
        public CApduLibrary(List<CExtApdu> apduList)
        {
            m_apduList = apduList;
	        m_filename = GetDefaultApduLibraryFilename();
        }


	    /// <summary>
	    /// Only sets the path; unlike the other two constructors it does not touch the disk.
	    /// </summary>
	    public CApduLibrary(string libFilename)
	    {
	        m_filename = libFilename;
	        m_apduList = new List<CExtApdu>();
	    }
        #endregion

        #region Properties

        /// <summary>
        /// Apdu List
        /// </summary>
        [XmlArrayItem(typeof(CExtApdu))]
        public List<CExtApdu> ApduList
        {
            get
            {
                return m_apduList;
            }
            set
            {
                m_apduList = value;
            }
        }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName
        {
            get
            {
                return m_filename;
            }
            set
            {
                m_filename = value;
            }
        }


        #endregion

        #region Methods
        /// <summary>
        /// The path to Default.apdu is returned even if creating the defaults did not produce the
        /// file; any exception while building the path or writing resources becomes an empty string
        /// for the caller.
        /// </summary>
        public static string GetDefaultApduLibraryFilename()
        {
            try
            {
                var file = Path.Combine(CPersistentContext.LibraryDirectory, "Default.apdu");
                if (!File.Exists(file))
                {
                    LibConfiguration.CreateResources();
                }
                return file;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Library contains a Apdu with name.
        /// </summary>
        /// <param name="name">name to test</param>
        /// <returns>true if contains, false if not.</returns>
        /// <exception cref="CMPException">If invalid parameters.</exception>
        public bool Contains(string name)
        {
            // A null name and a null list throw CMPException with different error codes; an empty
            // list simply returns false.
            if (name == null)
            {
                throw new CMPException(EErrorCode.NullParameter, "CApduLibrary", "Contains");
            }

            if (m_apduList == null)
            {
                throw new CMPException(EErrorCode.EmptyArray, "CApduLibrary", "Contains");
            }

            foreach (var item in m_apduList)
            {
                // Matching is exact and case-sensitive string equality on the command name.
                if (item.ApduCommand.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares entries pairwise at the same index, so two libraries holding the same APDUs in
        /// different order are not equal; two null lists count as equal, one null list does not.
        /// </summary>
        public bool Equals(CApduLibrary libraryToCompare)
        {
            if (libraryToCompare == null)
            {
                return false;
            }

            if (m_apduList == null || libraryToCompare.ApduList == null)
            {
                if (m_apduList == null && libraryToCompare.ApduList == null)
                {
                    return true;
                }
                return false;
            }

            if (libraryToCompare.ApduList.Count != m_apduList.Count)
            {
                return false;
            }

            bool b = true;

            // Stops at the first mismatching pair; b can only turn false at that point.
            for(int i = 0 ; i < m_apduList.Count ; i++)
            {
                b &= m_apduList[i].Equals(libraryToCompare.ApduList[i]);

                if (!b)
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Create the Apdu library with a file.
        /// </summary>
        /// <param name="filename">File name.</param>
        /// <returns>Apdu Library.</returns>
        public static CApduLibrary CreateApduLibrary(string filename)
        {
            CApduLibrary library = null;

			// A null or empty name and a missing file both give a fresh library whose FileName is
			// the default path, not the requested filename.
			if (string.IsNullOrEmpty(filename))
			{
				library = new CApduLibrary();
			}
			else if (File.Exists(filename))
            {

                using (var fs = File.Open(filename, FileMode.Open))
                {
                    if (fs != null)
                    {
                        using (var reader = XmlReader.Create(fs))
                        {
                            try
                            {
                                var xml = new XmlSerializer(typeof(CApduLibrary));
                              
                                library = xml.Deserialize(reader) as CApduLibrary;
                                if (library != null)
                                {
                                    // FileName is a public read/write property and therefore part
                                    // of the XML, so it is overwritten here with the actual source
                                    // path.
                                    library.m_filename = filename;
                                }
                            }
                            catch (Exception e)
                            {
                                // The error is shown through CrossThreadUtility.InvokeAction and
                                // the method returns null, so callers must check the result.
                                CrossThreadUtility.InvokeAction(() => MessageBoxTools.ShowModal(
                                                                    string.Format("Invalid APDU library.",e.Message),
                                                                                  "Create APDU library",
                                                                                  EModalMessageBoxButton.Ok,
                                                                                  MessageBoxImage.Error));
                                return null;
                            }
                        }
                    }
                }
            }
            else
            {
                library = new CApduLibrary();
            }

            // Entries are sorted after every load, so a later save writes them in ordinal name
            // order.
            library.Sort();

            return library;
        }

        /// <summary>
        /// Save the library with the specified file name.
        /// </summary>
        /// <param name="filename">name of the file.</param>
        public void SaveApduLibrary(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }


            var serializer = new XmlSerializer(typeof(CApduLibrary));

            var readerSettings = new XmlWriterSettings
            {
                Indent = true, 
                Encoding = System.Text.Encoding.UTF8,
            };

            using (var fs = (File.Open(filename,FileMode.Create)))
            using (var writer = XmlWriter.Create(fs, readerSettings))
                {
                    serializer.Serialize(writer, this);
                    // The new path is recorded only after Serialize returns, so an exception
                    // leaves FileName unchanged.
                    m_filename = filename;
                    writer.Close();
                }
        }

        /// <summary>
        /// Sort the APDU list.
        /// </summary>
        public void Sort()
        {
            // Lists with fewer than two entries are already in order, and a null list is left
            // alone.
            if (m_apduList == null || m_apduList.Count < 2)
            {
                return;
            }

            // Ordinal comparison orders by character code, so for example "Zeta" sorts before
            // "alpha" because uppercase letters have lower codes.
            m_apduList.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
        }
        #endregion

        #region Fields
        List<CExtApdu> m_apduList;

        string m_filename;
        #endregion

    }
}
