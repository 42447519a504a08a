/*
 * Stores a list of HCP entries and loads or saves it as XML with XmlSerializer, much like the APDU
 * library but without sorting. CreateHcpLibrary returns an empty library for a missing or empty
 * filename, a deserialized library tagged with its source path on success, or null after showing a
 * modal error when parsing fails. SaveHcpLibrary writes indented UTF-8 XML and records the path.
 * The default path points at Default.Hcp in the library directory, where LibConfiguration writes
 * the bundled defaults if that file is missing.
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
using MPSDK.SmartCard.PHcp;

using LanraRa.Libraries.Configuration;
using LanraRa.Properties;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace LanraRa.Libraries.HcpLibrary
{


    public class CHcpLibrary
    {
        #region Constructors

        /// <summary>
        /// Also the constructor XmlSerializer uses; resolving the default path may write the
        /// default resource files to disk.
        /// </summary>
        public CHcpLibrary()
	    {
		    m_HcpList = new List<CHcp>();
		    m_filename = GetDefaultHcpLibraryFilename();
	    }

        /// <summary>
        /// Keeps the caller's list reference rather than copying it.
        /// </summary>
        public CHcpLibrary(List<CHcp> HcpList)
        {
            m_HcpList = HcpList;
	        m_filename = GetDefaultHcpLibraryFilename();
        }


	    /// <summary>
	    /// Only sets the path, with no disk access.
	    /// </summary>
	    public CHcpLibrary(string libFilename)
	    {
	        m_filename = libFilename;
	        m_HcpList = new List<CHcp>();
	    }
        #endregion

        #region Properties

        [XmlArrayItem(typeof(CHcp))]
        public List<CHcp> HcpList
        {
            get
            {
                return m_HcpList;
            }
            set
            {
                m_HcpList = value;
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
        /// Any failure while building the path or creating the defaults yields an empty string
        /// instead of an exception; otherwise the path is returned even if creation did not produce
        /// the file.
        /// </summary>
        public static string GetDefaultHcpLibraryFilename()
        {
            try
            {
                var file = Path.Combine(CPersistentContext.LibraryDirectory, "Default.Hcp");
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
        ///  Library contains a Hcp with name.
        /// </summary>
        /// <param name="name">name to test</param>
        /// <returns>true if contains, false if not.</returns>
        /// <exception cref="CMPException">If invalid parameters.</exception>
        public bool Contains(string name)
        {
            // A null name and a null list throw CMPException with distinct codes; an empty list
            // returns false.
            if (name == null)
            {
                throw new CMPException(EErrorCode.NullParameter, "CHcpLibrary", "Contains");
            }

            if (m_HcpList == null)
            {
                throw new CMPException(EErrorCode.EmptyArray, "CHcpLibrary", "Contains");
            }

            foreach (var item in m_HcpList)
            {
                // Exact, case-sensitive comparison on CHcp.Name.
                if (item.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Entries are compared pairwise at the same index, so the same entries in a different
        /// order compare unequal; two null lists are equal, one null list is not.
        /// </summary>
        public bool Equals(CHcpLibrary libraryToCompare)
        {
            if (libraryToCompare == null)
            {
                return false;
            }

            if (m_HcpList == null || libraryToCompare.HcpList == null)
            {
                if (m_HcpList == null && libraryToCompare.HcpList == null)
                {
                    return true;
                }
                return false;
            }

            if (libraryToCompare.HcpList.Count != m_HcpList.Count)
            {
                return false;
            }

            bool b = true;

            for (int i = 0; i < m_HcpList.Count; i++)
            {
                b &= m_HcpList[i].Equals(libraryToCompare.HcpList[i]);

                if (!b)
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Create the Hcp library with a file.
        /// </summary>
        /// <param name="filename">File name.</param>
        /// <returns>Hcp Library.</returns>
        public static CHcpLibrary CreateHcpLibrary(string filename)
        {
            CHcpLibrary library;

            // A null or empty name and a path that does not exist both give an empty library whose
            // FileName is the default path, not the requested one.
            if (string.IsNullOrEmpty(filename))
            {
                library = new CHcpLibrary();
            }
            else if (File.Exists(filename))
            {
                var xml = new XmlSerializer(typeof(CHcpLibrary));

                using (var fs = File.Open(filename, FileMode.Open))
                {
                    using (var reader = XmlReader.Create(fs))
                    {
                        try
                        {
                            library = xml.Deserialize(reader) as CHcpLibrary;
                            if (library != null)
                            {
                                // FileName is a public read/write property and therefore part of
                                // the XML, so it is overwritten here with the real source path.
                                library.m_filename = filename;
                            }
                        }
                        catch (Exception e)
                        {
                            // The error is shown through CrossThreadUtility.InvokeAction and null
                            // is returned, so callers must check for null.
                            CrossThreadUtility.InvokeAction(() => MessageBoxTools.ShowModal(
                                string.Format("Invalid HCP library.",e.Message),
                                                                              "Create HCP library",
                                                                              EModalMessageBoxButton.Ok,
                                                                              MessageBoxImage.Error));
                            return null;
                        }
                    }
                }
            }
            else
            {
                library = new CHcpLibrary();
            }

            // Unlike CreateApduLibrary, the loaded list is returned in file order without sorting.
            return library;
        }

        /// <summary>
        /// Save the library with the specified file name.
        /// </summary>
        /// <param name="filename">name of the file.</param>
        public void SaveHcpLibrary(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }


            var serializer = new XmlSerializer(typeof(CHcpLibrary));
            var readerSettings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = System.Text.Encoding.UTF8
            };

            // FileMode.Create replaces any existing content of the file.
            using (var fs = File.Open(filename, FileMode.Create))
            using (var writer = XmlWriter.Create(fs, readerSettings))
                {
                serializer.Serialize(writer, this);
                    // Recorded only after Serialize returns, so an exception leaves the previous
                    // FileName in place.
                    m_filename = filename;
                }

        }

        #endregion

        #region Fields
        List<CHcp> m_HcpList;

        string m_filename;
        #endregion

    }
}
