/*
 * Builds a folder tree from a folders table and a files table, then searches it depth first.
 * Top-level folders sit in this list. Every other folder, and each file, is hung under its parent,
 * found by ID among the folders already placed. Each search method checks a top-level folder, then
 * delegates to that folder's own search, and returns the first hit.
 */
using System.Collections.Generic;
using System.Data;


  public class FileSystemFolderList : List<FileSystemFolder>
    {
        public FileSystemFolderList()
        {
        }

        /// <summary>
        /// A folder is attached only if its parent was placed earlier, so parent rows must precede
        /// child rows in the table. A row whose parent is missing or comes later is dropped without
        /// error, and so are the descendants that hang from it.
        /// </summary>
        public FileSystemFolderList(DataTable folders, DataTable files)
        {
            foreach (DataRow dataRow in folders.Rows)
            {
                FileSystemFolder fileSystemFolder = new FileSystemFolder(dataRow);

                //   A folder without a parent is a top-level folder
                if (fileSystemFolder.ParentID == 0)
                {
                    Add(fileSystemFolder);
                    continue;
                }
                //   Find the parent folder
                FileSystemFolder parentFolder = FindFolder(fileSystemFolder.ParentID);

                //   Insert it in its parent folder's folder list (if parent folder found)
                if (parentFolder != null)
                    parentFolder.FoldersList.Add(fileSystemFolder);
            }


            // Files are read after all folders so that any placed folder can take them; a file
            // whose ParentID matches no folder in the tree is dropped.
            foreach (DataRow dataRow in files.Rows)
            {
                FileSystemFile fileSystemFile = new FileSystemFile(dataRow);

                //   Find the parent folder
                FileSystemFolder parentFolder = FindFolder(fileSystemFile.ParentID);
                
                //   Insert it in the parent folders file list (if parent folder found)
                if (parentFolder != null)
                {
                    parentFolder.FilesList.Add(fileSystemFile);
                }
            }

        }

        /// <summary>
        /// This is a pre-order search, so with duplicate IDs the first in list order, then in
        /// depth, wins; it returns null on an empty tree or no match.
        /// </summary>
        public FileSystemFolder FindFolder(int parentID)
        {
            foreach (FileSystemFolder fileSystemFolder in this)
                if (fileSystemFolder.FolderID == parentID)
                    return fileSystemFolder;
                else
                {
                    FileSystemFolder foundFolder = fileSystemFolder.FindFolder(parentID);

                    if (foundFolder != null)
                        return foundFolder;
                }
            return null;
        }

        /// <summary>
        /// The name comparison ignores case, so "Docs" finds "docs"; with duplicate names in
        /// different branches, the first found in depth-first order is returned.
        /// </summary>
        public FileSystemFolder FindFolder(string folderName)
        {
            foreach (FileSystemFolder fileSystemFolder in this)
                if (string.Compare(fileSystemFolder.Name, folderName, true) == 0)
                    return fileSystemFolder;
                else
                {
                    FileSystemFolder foundFolder = fileSystemFolder.FindFolder(folderName);

                    if (foundFolder != null)
                        return foundFolder;
                }
            return null;
        }

        public FileSystemFolder FindFolderByPath(string path)
        {
            foreach (FileSystemFolder fileSystemFolder in this)
                if (string.Compare(fileSystemFolder.FullPath, path, true) == 0)
                    return fileSystemFolder;
                else
                {
                    FileSystemFolder foundFolder = fileSystemFolder.FindFolderByPath(path);

                    if (foundFolder != null)
                        return foundFolder;
                }
            return null;
        }
    }
