/*
 * Provides file and directory operations that take part in an ambient System.Transactions
 * transaction through volatile enlistment. Each operation is applied to disk at once. Prepare
 * always votes prepared and Commit only acknowledges, so committing keeps the changes as made. On
 * rollback each object undoes the last operation it recorded, using a copy of the original
 * content. A file's bytes are read when its TxFile is built, and a directory tree is read into
 * memory just before it is deleted or first moved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Transactions;
using PB;
using PowerBuilder.CodeAnalysis;
using DallaVo.Data;

namespace PowerServer.NetBuild.DWExport;

public class TxDirectory : IEnlistmentNotification
{
    private readonly string _path;
    /// <summary>
    /// _newPath holds where the directory was last moved to, and _item the snapshot of its tree
    /// taken before the first delete or move.
    /// </summary>
    private string _newPath;
    private TxItem _item;
    private TxFileOperate _operate;

    public TxDirectory(string path)
    {
        this._path = path;
        // Transaction.Current is null outside a transaction scope, so constructing this without an
        // ambient transaction throws.
        Transaction.Current.EnlistVolatile(this, EnlistmentOptions.None);
    }

    void IEnlistmentNotification.Commit(Enlistment enlistment)
    {
        enlistment.Done();
    }

    void IEnlistmentNotification.InDoubt(Enlistment enlistment)
    {
        enlistment.Done();
    }

    void IEnlistmentNotification.Prepare(PreparingEnlistment preparingEnlistment)
    {
        preparingEnlistment.Prepared();
    }

    void IEnlistmentNotification.Rollback(Enlistment enlistment)
    {
        switch (_operate)
        {
            case TxFileOperate.Add:
                // A created directory is removed where it is; if it was moved after being created,
                // the moved copy is removed instead.
                if (Directory.Exists(_path))
                    Directory.Delete(_path, true);
                else if (Directory.Exists(_newPath))
                    Directory.Delete(_newPath, true);
                break;
            case TxFileOperate.Delete:
                _item?.Rollback();
                break;
            case TxFileOperate.Move:
                if (_item != null)
                {
                    // The moved copy is deleted and the original tree is rebuilt from the snapshot
                    // taken before the first move.
                    if (!string.IsNullOrWhiteSpace(_newPath) && Directory.Exists(_newPath))
                        Directory.Delete(_newPath, true);
                    _item.Rollback();
                }
                break;
        }
        enlistment.Done();
    }

    public void Create()
    {
        if (!Directory.Exists(_path))
        {
            Directory.CreateDirectory(_path);
            // Add is recorded only when the directory did not exist, so Create on an existing
            // directory leaves nothing to undo.
            _operate = TxFileOperate.Add;
        }
    }

    public void Delete()
    {
        if (Directory.Exists(_path))
        {
            // The whole tree, file contents included, is read into memory before deletion so
            // rollback can rebuild it.
            _item = new TxItem(_path);
            Directory.Delete(_path, true);
            _operate = TxFileOperate.Delete;
        }
    }

    public void MoveTo(string targetDir)
    {
        string sourcePath = _path;
        // Later moves start from the previous destination, and only the first move of an existing
        // directory takes a snapshot; for example /a moved to /x gives /x/a, and a second move to
        // /y moves /x/a to /y/a.
        if (!string.IsNullOrWhiteSpace(_newPath))
        {
            sourcePath = _newPath;
        }
        else if (Directory.Exists(_path))
        {
            _item = new TxItem(_path);
        }

        if (Directory.Exists(sourcePath))
        {
            DirectoryInfo info = new DirectoryInfo(sourcePath);
            _newPath = Path.Combine(targetDir, info.Name);

            Directory.Move(sourcePath, _newPath);

            // A directory created in this transaction stays marked Add, so rollback deletes it
            // from its new place rather than restoring anything.
            if (_operate != TxFileOperate.Add)
                _operate = TxFileOperate.Move;
        }
    }

    private class TxItem
    {
        public TxItem(string path)
        {
            Path = path;
            Children = new List<TxItem>();
            if (Directory.Exists(path))
            {
                IsFolder = true;
                // Only direct entries are listed here; each sub-folder snapshots its own entries
                // when its TxItem is built, giving a full recursive copy.
                var paths = Directory.GetFileSystemEntries(Path, "*.*", SearchOption.TopDirectoryOnly);
                foreach (var fullPath in paths)
                {
                    Children.Add(new TxItem(fullPath));
                }
            }
            else
            {
                Content = File.ReadAllBytes(path);
            }
        }

        public string Path { get; }
        public bool IsFolder { get; }
        public byte[] Content { get; }
        public List<TxItem> Children { get; }

        public void Rollback()
        {
            if (IsFolder)
            {
                // Folders are recreated before their children so the files have a parent to be
                // written into; empty folders are restored too.
                Directory.CreateDirectory(Path);
                foreach (var item in Children)
                {
                    item.Rollback();
                }
            }
            else
            {
                File.WriteAllBytes(Path, Content);
            }
        }
    }
}

public class TxFile : IEnlistmentNotification
{
    private readonly string _path;
    /// <summary>
    /// Stays null when the file did not exist at construction, which is how the write methods tell
    /// a new file from an update.
    /// </summary>
    private readonly byte[] _content;
    private string _newPath;
    private TxFileOperate _operate;

    public TxFile(string path)
    {
        this._path = path;
        if (File.Exists(_path))
        {
            _content = File.ReadAllBytes(_path);
        }
        Transaction.Current.EnlistVolatile(this, EnlistmentOptions.None);
    }

    void IEnlistmentNotification.Commit(Enlistment enlistment)
    {
        enlistment.Done();
    }

    void IEnlistmentNotification.InDoubt(Enlistment enlistment)
    {
        enlistment.Done();
    }

    void IEnlistmentNotification.Prepare(PreparingEnlistment preparingEnlistment)
    {
        preparingEnlistment.Prepared();
    }

    void IEnlistmentNotification.Rollback(Enlistment enlistment)
    {
        switch (_operate)
        {
            case TxFileOperate.Update:
                // Restores the bytes captured at construction.
                File.WriteAllBytes(_path, _content);
                break;
            case TxFileOperate.Add:
                // An added file is removed from its own path, or from where it was moved if it is
                // no longer there.
                if (File.Exists(_path))
                    File.Delete(_path);
                else if (File.Exists(_newPath))
                    File.Delete(_newPath);
                break;
            case TxFileOperate.Delete:
                if (_content != null)
                    File.WriteAllBytes(_path, _content);
                break;
            case TxFileOperate.Move:
                // A move restores the original bytes at the old path and removes the moved file.
                File.WriteAllBytes(_path, _content);
                if (File.Exists(_newPath))
                    File.Delete(_newPath);
                break;
        }
        enlistment.Done();
    }

    public void WriteAllText(string content)
    {
        File.WriteAllText(_path, content);
        // Writes to an existing file are recorded as an update unless the file was moved.
        if (_content == null)
        {
            _operate = TxFileOperate.Add;

        }
        else if (_operate != TxFileOperate.Move)
        {
            _operate = TxFileOperate.Update;
        }
    }

    public void WriteAllText(string content, Encoding encoding)
    {
        File.WriteAllText(_path, content, encoding);

        if (_content == null)
        {
            _operate = TxFileOperate.Add;

        }
        else if (_operate != TxFileOperate.Move)
        {
            _operate = TxFileOperate.Update;
        }
    }

    public void WriteAllBytes(byte[] bytes)
    {
        File.WriteAllBytes(_path, bytes);

        if (_content == null)
        {
            _operate = TxFileOperate.Add;

        }
        else if (_operate != TxFileOperate.Move)
        {
            _operate = TxFileOperate.Update;
        }
    }

    public void Delete()
    {
        File.Delete(_path);
        // Delete is recorded even if the file did not exist; rollback then restores nothing
        // because there is no captured content.
        _operate = TxFileOperate.Delete;
    }

    public void Clear()
    {
        if (File.Exists(_path))
        {
            // Truncating to zero bytes counts as an update, so rollback writes the captured
            // content back.
            File.WriteAllBytes(_path, Array.Empty<byte>());
            _operate = TxFileOperate.Update;
        }
    }

    public void MoveTo(string targetDir)
    {
        string sourcePath = _path;
        // Repeated moves start from the last destination, and a file created in this transaction
        // keeps its Add mark; for example writing new.txt and then moving it to out leaves
        // rollback to delete out/new.txt.
        if (!string.IsNullOrWhiteSpace(_newPath))
        {
            sourcePath = _newPath;
        }

        if (File.Exists(sourcePath))
        {
            FileInfo info = new FileInfo(sourcePath);
            _newPath = Path.Combine(targetDir, info.Name);

            File.Move(sourcePath, _newPath);

            if (_operate != TxFileOperate.Add)
                _operate = TxFileOperate.Move;
        }
    }
}
