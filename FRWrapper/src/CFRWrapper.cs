/*
 * Runs a deleted-file search on a worker thread through an IPodFileCarve instance and reports each
 * hit as an event. StartDeletedFileSearch packs the drive letter and window handle into a struct
 * and starts the thread. The thread opens an enumeration and loops over its entries. It skips any
 * entry whose path and name still exist on disk and raises a found event for each of the rest,
 * then a completion event unless halted. The enumeration handle the thread stores is reused by
 * RecoverFile, the fetch methods and CloseDown, so they depend on a search having opened it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using was.ipod.carve;

namespace FRWrapper
{
    public delegate void OnDeletedFileFoundDelegate(object sender, DeletedFileFoundEventArgs dffea);

    public class CFRWrapper
    {
        /// <summary>
        /// Raised on the worker thread, not the caller's, so handlers that touch UI must marshal
        /// the call themselves.
        /// </summary>
        public event OnDeletedFileFoundDelegate OnDeletedFileFoundEvent;

        private delegate void DeletedFileFoundDelegate(DeletedFileDetails dfd);        
        public event EventHandler OnDeletedFileSearchComplete;
        private delegate void SearchCompleteDelegate();

        private was.ipod.carve.IPodFileCarve FR;

        private Thread _workThrd;
        /// <summary>
        /// Written by the worker thread when the enumeration opens; the recover, fetch and close
        /// methods all pass this same handle.
        /// </summary>
        private int hFileEnum;

        private int _winHandle;

        private bool _haltRequest;
        private bool _isSearching;

        public bool IsSearching
        {
            get { return _isSearching; }
        }

        /// <summary>
        /// hWnd is stored and handed to EnumDeletedFilesOpen on every search.
        /// </summary>
        public CFRWrapper(int hWnd)
        {
            FR = new was.ipod.carve.IPodFileCarve();
            _winHandle = hWnd;
        }

        public void StartDeletedFileSearch(string driveLetter)
        {
            _haltRequest = false;
            _isSearching = true;

            _workThrd = new Thread(new ParameterizedThreadStart(_deletedFileSearchThread));
            _workThrd.Priority = ThreadPriority.Normal;

            // Both values travel as one object, since ParameterizedThreadStart accepts a single
            // argument.
            SearchDeletedFilesParametes sdfp = new SearchDeletedFilesParametes(driveLetter, _winHandle);
            _workThrd.Start(sdfp);
        }

        public void CancelDeletedFileSearch()
        {
            _haltRequest = true;
            _isSearching = false;

            if(_workThrd == null) { return; }

            // Any live thread is aborted, also one waiting in a found handler, which would otherwise
            // go on once a new search has cleared the halt flag.
            if (_workThrd.IsAlive)
            {
                _workThrd.Abort();
            }
        }

        private void _deletedFileSearchThread(object args)
        {
            SearchDeletedFilesParametes sdfp = (SearchDeletedFilesParametes)args;
            int driveNum = 0;

            FR.EnumDrivesOpen(out driveNum);

            // The ":\" suffix is stripped, so "E:\" becomes "E"; only a return of 0 counts as an
            // opened enumeration.
            if (FR.EnumDeletedFilesOpen(sdfp.driveLetter.Replace(":\\",""), out hFileEnum, sdfp.winHandle) == 0)
            {
                int id;
                int size;
                int fileDate;
                int fileAttrs;

                string path = "";
                string name = "";

                // Each call yields one entry; any nonzero return ends the loop.
                while (FR.EnumDeletedFilesGo(hFileEnum, out id, out path, out name, out size, out fileDate, out fileAttrs) == 0)
                {
                    // Checked per entry, so a cancel takes effect between entries.
                    if (_haltRequest) { break; }
                    // Entries whose joined path still exists are treated as not deleted; path
                    // "E:\Music" and name "a.mp3" test "E:\Music\a.mp3".
                    if (!File.Exists(path + "\\" + name))
                    {
                        DeletedFileDetails dfd = new DeletedFileDetails();
                        dfd.Id = id;
                        dfd.FilePath = path;
                        dfd.FileName = name;
                        dfd.FileSize = size;
                        dfd.FileDate = fileDate;
                        dfd.FileAttrs = fileAttrs;

                        // Re-checked so a cancel that arrives while building the details raises no
                        // further event.
                        if (OnDeletedFileFoundEvent != null && !_haltRequest)
                        {
                            DeletedFileFoundEventArgs dffea = new DeletedFileFoundEventArgs();
                            dffea.FileDetails = dfd;
                            OnDeletedFileFoundEvent(this, dffea);
                        }
                        
                    }
                }

                // Completion is signalled only when enumeration ran out rather than being halted.
                if (OnDeletedFileSearchComplete != null && !_haltRequest)
                {
                    OnDeletedFileSearchComplete(this, new EventArgs());
                }
            }
            else
            {
                Console.WriteLine("** Unable to enum files");
            }

            // Reset on both the opened and failed paths, so IsSearching reads false once the
            // thread ends.
            _haltRequest = false;
            _isSearching = false;
        }

        private void _searchComplete()
        {
        }

        public bool RecoverFile(int ID, string path)
        {
            // The target folder is created if absent before the restore call.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Only a negative result means failure; zero and positive both return true.
            if (FR.RestoreFile(hFileEnum, ID, path) < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool FetchFileHeader(int ID, int byteCount, out string byteStr)
        {
            // byteStr is filled by the carve call; only a negative result is treated as failure.
            if (FR.FetchFileString(hFileEnum, ID, byteCount, out byteStr) < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
            
        }
        /// <summary>
        /// Returns the carve call's array as is, null included.
        /// </summary>
        public byte[] FetchFileHeaderWithBytes(int ID, int byteCount, out string byteStr)
        {
            byte[] ba = FR.FetchFileStringBytes(hFileEnum, ID, byteCount, out byteStr);

            if(ba == null)
            {
                return null;
            }
            else
            {
                return ba;
            }

        }

        public void CloseDown()
        {
            FR.EnumDrivesClose(hFileEnum);
            FR.EnumDeletedFilesClose(hFileEnum);
        }


    }

    /// <summary>
    /// Boxed into the thread's object argument and unboxed by the worker.
    /// </summary>
    internal struct SearchDeletedFilesParametes
    {
        public string driveLetter;
        public int winHandle;

        public SearchDeletedFilesParametes(string drive, int handle)
        {
            driveLetter = drive;
            winHandle = handle;
        }
    }

    public class DeletedFileFoundEventArgs
    {
        public DeletedFileDetails FileDetails;
    }
}
