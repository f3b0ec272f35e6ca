using System.Collections;
using System.Collections.Generic;
using System.IO;
using Redemption;

/// <summary>
/// Reads the store that the loader opened, splits it into new stores beside a target folder, and
/// reads the files it made back for the details window. Everything it shows goes through the
/// loader's own members.
/// </summary>
internal sealed class PstExporter
{
    private PstLoader loader;
    private string sourcePath = string.Empty;
    private string storeName = string.Empty;
    private int itemCount = 0;
    // The split that is running: where its files go, their size, how they are named, the file
    // being written and how many bytes went into it.
    private string target;
    private long size;
    private string prefix;
    private bool numberFirstFile;
    private int fileNumber;
    private string baseName;
    private RDOPstStore output;
    private long fileBytes;
    private int done;
    private int total;

    public PstExporter(PstLoader loader)
    {
        this.loader = loader;
    }

    internal void ReadStore(string path)
    {
        sourcePath = path;
        storeName = loader.PstStore.Name;
        itemCount = CountItems(loader.PstStore.IPMRootFolder);
    }

    internal string GetStoreName()
    {
        return storeName;
    }

    internal int GetItemCount()
    {
        return itemCount;
    }

    internal long GetFileSize(string path)
    {
        return new FileInfo(path).Length;
    }

    /// <summary>
    /// The whole store, every folder at any depth, into files named after the source file with
    /// _1, _2, ... after it.
    /// </summary>
    internal void SplitWholeFile(string target, long size)
    {
        RDOFolder root = loader.PstStore.IPMRootFolder;
        Begin(target, size, Path.GetFileNameWithoutExtension(sourcePath), true, CountItems(root));
        foreach (RDOFolder folder in root.Folders)
        {
            CopyFolder(folder, new List<string>());
        }
        loader.RequestHidePanels();
    }

    /// <summary>
    /// The folder whose tree text equals name, with its subfolders, at the top of its own files;
    /// nothing is written when no folder has that text.
    /// </summary>
    internal void SplitMarkedFolder(string target, string name, long size)
    {
        RDOFolder folder = FindFolder(loader.PstStore.IPMRootFolder, name);
        if (folder != null) SplitFolder(target, folder, size);
    }

    /// <summary>
    /// Every top-level folder, each into its own files.
    /// </summary>
    internal void SplitEachFolder(string target, long size)
    {
        foreach (RDOFolder folder in loader.PstStore.IPMRootFolder.Folders)
        {
            SplitFolder(target, folder, size);
        }
    }

    /// <summary>
    /// The number of items in every folder, at any depth, of the store at path.
    /// </summary>
    internal int CountFileItems(string path)
    {
        return CountItems(loader.Session.Stores.AddPSTStore(path, 1, string.Empty).IPMRootFolder);
    }

    /// <summary>
    /// With folder empty, lists the file's folders at any depth; else the items of the folder
    /// whose tree text equals folder.
    /// </summary>
    internal void ShowFileContents(string path, string folder)
    {
        RDOFolder root = loader.Session.Stores.AddPSTStore(path, 1, string.Empty).IPMRootFolder;
        int position = 0;
        if (folder == string.Empty)
        {
            loader.ConfigureThreeColumnGrid();
            AddFolderRows(root, ref position);
            return;
        }
        RDOFolder found = FindFolder(root, folder);
        if (found == null) return;
        loader.ConfigureFiveColumnGrid();
        foreach (RDOMail item in found.Items)
        {
            loader.AddFullRow(found.Name, item.Subject, item.SenderName, ToKb(item.Size), item.ReceivedTime.ToString(), position++);
        }
    }

    private void AddFolderRows(RDOFolder parent, ref int position)
    {
        foreach (RDOFolder folder in parent.Folders)
        {
            long bytes = 0;
            foreach (RDOMail item in folder.Items) bytes += item.Size;
            loader.AddSizedRow(folder.Name, folder.Items.Count.ToString(), ToKb(bytes), position++);
            AddFolderRows(folder, ref position);
        }
    }

    private static string ToKb(long bytes)
    {
        return (bytes / 1024.0).ToString("0.#");
    }

    private static int CountItems(RDOFolder folder)
    {
        int count = folder.Items.Count;
        foreach (RDOFolder child in folder.Folders) count += CountItems(child);
        return count;
    }

    private static RDOFolder FindFolder(RDOFolder parent, string text)
    {
        foreach (RDOFolder folder in parent.Folders)
        {
            if (folder.Name + StringTable.ls(163106110) + folder.Items.Count + StringTable.ls(163106262) == text) return folder;
            RDOFolder found = FindFolder(folder, text);
            if (found != null) return found;
        }
        return null;
    }

    private void SplitFolder(string target, RDOFolder folder, long size)
    {
        Begin(target, size, folder.Name, false, CountItems(folder));
        CopyFolder(folder, new List<string>());
        loader.RequestHidePanels();
    }

    private void Begin(string target, long size, string prefix, bool numberFirstFile, int total)
    {
        this.target = target;
        this.size = size;
        this.prefix = prefix;
        this.numberFirstFile = numberFirstFile;
        this.total = total;
        fileNumber = 0;
        done = 0;
        loader.RequestShowPanels();
        NewFile();
    }

    /// <summary>
    /// Starts the next file, a new store of the source's kind.
    /// </summary>
    private void NewFile()
    {
        fileNumber++;
        baseName = fileNumber == 1 && !numberFirstFile ? prefix : prefix + "_" + fileNumber;
        int format = loader.PstStore.StoreKind == TxStoreKind.skPstAnsi ? 3 : 2;
        output = loader.Session.Stores.AddPSTStore(target + StringTable.ls(163106054) + baseName + StringTable.ls(163106006), format, baseName);
        fileBytes = 0;
        loader.AddRootNode(baseName, true, null, 0, null);
    }

    /// <summary>
    /// Copies the folder's items, then its subfolders. A new file starts when the next item would
    /// take the current one past the size; an item never waits for an empty file. The folder is
    /// made in a file when its first item there is copied.
    /// </summary>
    private void CopyFolder(RDOFolder source, List<string> parentPath)
    {
        List<string> path = new List<string>(parentPath);
        path.Add(source.Name);
        RDOFolder copy = null;
        int copied = 0;
        foreach (RDOMail item in source.Items)
        {
            if (fileBytes > 0 && fileBytes + item.Size > size)
            {
                NewFile();
                copy = null;
            }
            if (copy == null)
            {
                copy = StartFolder(source, path);
                copied = 0;
            }
            item.CopyTo(copy);
            fileBytes += item.Size;
            copied++;
            done++;
            loader.SetCurrentItem(item.Subject, item.Size, source.Name);
            loader.SetProgressText(copied, source.Name);
            loader.SetProgress(done * 100 / total);
        }
        // A folder with no items is still made.
        if (copy == null) StartFolder(source, path);
        foreach (RDOFolder child in source.Folders)
        {
            CopyFolder(child, path);
        }
    }

    /// <summary>
    /// Creates the folder in the current file at the same path below the root, with the folders
    /// above it where they are missing, and reports it under the file's node.
    /// </summary>
    private RDOFolder StartFolder(RDOFolder source, List<string> path)
    {
        RDOFolder folder = output.IPMRootFolder;
        foreach (string name in path)
        {
            RDOFolder next = null;
            foreach (RDOFolder child in folder.Folders)
            {
                if (child.Name == name) next = child;
            }
            folder = next ?? folder.Folders.Add(name);
        }
        ArrayList names = new ArrayList();
        foreach (RDOFolder child in source.Folders) names.Add(child.Name);
        loader.AddRootNode(source.Name, false, names, source.Items.Count, baseName);
        return folder;
    }
}
