using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// A folder of an asset's audited file system (a row of hb_fs_folder_enumerate), with the
/// folders and files that FileSystemFolderList links below it.
/// </summary>
public class FileSystemFolder
{
    public int FolderID;
    public int ParentID;
    public string Name;
    public string FullPath;
    public FileSystemFolderList FoldersList = new FileSystemFolderList();
    public List<FileSystemFile> FilesList = new List<FileSystemFile>();

    public FileSystemFolder(DataRow dataRow)
    {
        FolderID = Convert.ToInt32(dataRow["_FOLDERID"]);
        ParentID = dataRow["_PARENTID"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["_PARENTID"]);
        Name = dataRow["_NAME"].ToString();
        FullPath = dataRow["_FULLPATH"].ToString();
    }

    public string DisplayName
    {
        get { return Name.Length > 0 ? Name : FullPath; }
    }

    public FileSystemFolder FindFolder(int folderID)
    {
        return FoldersList.FindFolder(folderID);
    }

    public FileSystemFolder FindFolder(string folderName)
    {
        return FoldersList.FindFolder(folderName);
    }

    public FileSystemFolder FindFolderByPath(string path)
    {
        return FoldersList.FindFolderByPath(path);
    }
}

/// <summary>
/// A file of an asset's audited file system (a row of hb_fs_file_enumerate).
/// </summary>
public class FileSystemFile
{
    public int FileID;
    public int ParentID;
    public string Name;

    public FileSystemFile(DataRow dataRow)
    {
        FileID = Convert.ToInt32(dataRow["_FILEID"]);
        ParentID = Convert.ToInt32(dataRow["_FOLDERID"]);
        Name = dataRow["_NAME"].ToString();
    }
}
