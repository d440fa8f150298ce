/*
 * Downloads one remote file over HTTP into the system temp folder, either in a single stream or as
 * fixed-size byte ranges that are saved as separate temp files and then merged. Init sends a HEAD
 * request to learn the size and whether ranges are accepted, and StartDownload then picks the
 * single-part or the multipart path from that result. In multipart mode, part files that already
 * exist in the temp folder are kept and counted as done, which is how an interrupted download
 * resumes. Status text, percentage, errors and the final file path all go out through the four
 * public events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace OnlineInstaller
{
    /// <summary>
    /// FileDownloader provides bacic file-downloading
    /// functions: single/multipart file-downloads
    /// will regular pause/resume accessibility,
    /// download progress, download exception handling.
    /// </summary>
    public class FileDownloader
    {
        private int _threadCount;
        private bool _canResume;
        /// <summary>
        /// Byte length from the Content-Length header; it stays 0 when the header is missing or not
        /// an integer, and zero rules out multipart mode.
        /// </summary>
        private int _fileSize;
        /// <summary>
        /// Length of each byte range in multipart mode; Init sets it to the whole file size, and
        /// StartDownload replaces that with 256 KiB before splitting.
        /// </summary>
        private int _partSize;
        /// <summary>
        /// Last percentage reported, kept so that ProgressBackend raises an event only when the
        /// whole-number value changes.
        /// </summary>
        private int _downloadProgressPercentage;
        /// <summary>
        /// Running byte total for multipart progress, changed only through Interlocked so that
        /// concurrent part downloads can add to it.
        /// </summary>
        private int _downloadProgressLoadedBytes;


        /// <summary>
        /// Путь к загруженному файлу во временной папке.
        /// </summary>
        public string ResultFileName { get; set; }

        // имя файла на общем ресурсе
        private readonly string _fileName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDownloader"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public FileDownloader(string fileName)
        {
            // Default worker count used by the parameterless Init.
            _threadCount = 10;
            _fileName = fileName;
            _downloadProgressPercentage = 0;
        }

        /// <summary>
        /// Инициализирует главный поток и получает заголовки файла
        /// на общем ресурсе.
        /// </summary>
        public void Init()
        {
            Init(_threadCount);
        }

        /// <summary>
        /// Инициализирует главный поток и получает заголовки файла
        /// на общем ресурсе.
        /// </summary>
        /// <param name="threadCount">The thread count.</param>
        public void Init(int threadCount)
        {
            _threadCount = threadCount;
            DownloadStatusMessage("Getting http headers.");
            GetFileHeaders();

            // Path.GetFileName keeps only the text after the last slash, so a source ending in
            // /setup.exe is saved as setup.exe in the temp folder.
            ResultFileName = Path.GetTempPath() + Path.GetFileName(_fileName);
            // Placeholder only; StartDownload overwrites this with the real part size when ranges
            // are supported.
            _partSize = _fileSize;
        }

        /// <summary>
        /// Метод GetFileHeaders инициализирует заголовки файла.
        /// </summary>
        private void GetFileHeaders()
        {
            // Stays empty if the request fails before headers arrive, which forces single-part
            // mode.
            string acceptRanges = string.Empty;
            HttpWebResponse response = null;
            HttpWebRequest request = null;

            try
            {
                request = WebRequest.Create(_fileName) as HttpWebRequest;
                if (request != null)
                {
                    // HEAD returns headers without the body, so the size and range support are
                    // known before any data is fetched.
                    request.Method = "HEAD";
                    response = request.GetResponse() as HttpWebResponse;
                }
                if (response != null)
                {
                    int value;
                    // A failed parse leaves _fileSize at its previous value, 0 on a fresh
                    // instance.
                    if (int.TryParse(response.Headers["Content-Length"], out value))
                        _fileSize = value;

                    acceptRanges = response.Headers["Accept-Ranges"];
                }
                
                // Parts need the file's size.
                if (_fileSize > 0 && !String.IsNullOrEmpty(acceptRanges) && !acceptRanges.Contains("none"))
                {
                    // Resume is allowed only when the size is known and the server gives an
                    // Accept-Ranges value other than none; an empty or absent header means
                    // single-part.
                    _canResume = true;
                }
                else
                {
                    _canResume = false;
                }
            }
            catch (Exception exception)
            {
                // A failed HEAD request leaves _canResume at its previous value, false on a fresh
                // instance, so a later StartDownload falls back to single-part.
                DownloadException(this, exception.Message);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }

                if (request != null)
                {
                    // Abort after Close releases any connection still held by the request, whether
                    // or not a response came back.
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// Метод StartDownload запускает загрузку файла на общем ресурсе.
        /// </summary>
        public void StartDownload()
        {
            if (_canResume)
            {
                // Example: a 600000-byte file gives parts of 262144, 262144 and 75712 bytes.
                _partSize = 262144; // 256k
                DownloadStatusMessage("Multipart download started");
                ProcessMultiPartDownload();
            }
            else
            {
                DownloadStatusMessage("Singlepart download started");
                ProcessSinglePartDownload();
            }
        }

        /// <summary>
        /// Метод ProcessDownload загружает фаил с общего ресурса.
        /// </summary>
        private void ProcessSinglePartDownload()
        {
            // Whole-file fallback used when the size is unknown or ranges are refused; no part
            // files are made.
            DownloadFile(_fileName, ResultFileName);
        }

        public void DownloadFile(string remoteFilename, string localFilename)
        {
            try
            {
                // The client is disposed in the completion handler, not here, because
                // DownloadFileAsync returns before the transfer ends.
                WebClient wc = new WebClient();
                wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Win64; x64; Trident/4.0; Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1) ; .NET CLR 2.0.50727; SLCC2; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; Tablet PC 2.0; .NET4.0C; .NET4.0E)");
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                // Returns at once; progress and completion arrive later through the two handlers
                // wired above, so the catch only sees errors raised while starting.
                wc.DownloadFileAsync(new Uri(remoteFilename), localFilename);
            }
            catch (Exception error)
            {
                DownloadException(this, error.Message);
            }
        }

        void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressChanged(e.ProgressPercentage);
        }

        void webClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            // On an error or a cancel, a partly written target file is deleted so that a truncated
            // file is never reported as complete.
            if (e.Error != null || e.Cancelled)
            {
                if (File.Exists(ResultFileName)) File.Delete(ResultFileName);
                DownloadException(this, e.Error != null ? e.Error.Message : "Download cancelled.");
                return;
            }

            DownloadFileCompleted(ResultFileName);
        }

        /// <summary>
        /// Метод ProcessMultiPartDownload загружает фаил с общего ресурса, при множественной загрузке.
        /// !!! Т.к. часть операций ещё синхронны, они по прежнему висят на главном потоке 
        /// </summary>
        private void ProcessMultiPartDownload()
        {
            // The list is stored in the field because the worker pass, the completeness check and
            // the resume count all read it.
            _list = GetPartFileList();

            DownloadStatusMessage("Starting download in " + _threadCount + " threads.");

            // A repeat count of 1 allows one full pass plus at most one more pass over the parts
            // that are still missing.
            ProcessMultiPartDownload(1);

            DownloadStatusMessage("Merging temp files.");
            MergeParts();
        }

        private void ProcessMultiPartDownload(int repeatsCount)
        {
            // Counts parts left over from an earlier run before any new bytes are fetched, so
            // progress starts from the resumed total.
            CalcResumedProgress();

            // Each part whose temp file already exists is skipped; this is what makes a second
            // pass fetch only the gaps.
            Parallel.ForEach(_list, _threadCount,
               part =>
               {
                   string partFileName = part.GetPartFileName();
                   if (!File.Exists(partFileName))
                   {
                       // Each part gets 10 retries, so up to 11 attempts, before its error is
                       // reported.
                       DownloadFileSync(_fileName, partFileName, part.BeginPos, part.EndPos, 10);
                   }
            });

            // At zero the pass is not checked again, so MergeParts reports any part still missing.
            if (repeatsCount > 0)
            {
                if (!CheckIfAllPartsDownloaded())
                {
                    DownloadStatusMessage("Global download retry " + repeatsCount);
                    ProcessMultiPartDownload(repeatsCount - 1);
                }
            }
        }

        private bool CheckIfAllPartsDownloaded()
        {
            // Stops at the first missing part file; an empty list counts as complete.
            bool isAllFilesDownloaded = true;
            foreach (var partFileItem in _list)
            {
                var filename = partFileItem.GetPartFileName();
                if (!File.Exists(filename))
                {
                    isAllFilesDownloaded = false;
                    break;
                }
            }

            return isAllFilesDownloaded;
        }

        /// <summary>
        /// Заполняет список _list временными файлами.
        /// </summary>
        private System.Collections.Generic.List<PartFileName> GetPartFileList()
        {
            var partFileList = new System.Collections.Generic.List<PartFileName>();
            // Ranges are half-open [begin, end), and the last part is cut at _fileSize so that the
            // parts cover every byte exactly once.
            for (int beginPos = 0; beginPos < _fileSize; beginPos += _partSize)
            {
                int endPos = beginPos + _partSize;
                if (endPos > _fileSize) endPos = _fileSize;

                // Every part is named from ResultFileName, so all parts of one download share the
                // same name suffix.
                partFileList.Add(new PartFileName(ResultFileName, beginPos, endPos));
            }

            return partFileList;
        }

        /// <summary>
        /// Метод MergeParts объединяет временные файлы в один.
        /// </summary>
        private void MergeParts()
        {
            // The whole file is assembled in memory, so memory use equals the file size.
            byte[] bytes = new byte[_fileSize];
            long pos = 0;
            bool merged = true;
            // The list is rebuilt from the same size and part size, so it names the same part
            // files that the download pass wrote.
            List<PartFileName> list =GetPartFileList();
            foreach (var part in list)
            {
                if (File.Exists(part.GetPartFileName()))
                {
                    // читаем файл установки в байты
                    byte[] partBytes = File.ReadAllBytes(part.GetPartFileName());

                    // A part is copied only when its length matches its range; the running pos
                    // then stays aligned with the part's BeginPos.
                    if (partBytes.Length == part.EndPos - part.BeginPos)
                    {
                        // секция считывания
                        for (long i = 0; i < partBytes.Length; i++)
                        {
                            // Складывает считанные данные в конечный массив 
                            bytes[pos++] = partBytes[i];
                        }
                    }
                    else
                    {
                        merged = false;
                    }

                    // A part file is deleted as soon as it has been read, whether it matched its
                    // range or not.
                    File.Delete(part.GetPartFileName());
                }
                else
                {
                    merged = false;
                }

                if (!merged)
                {
                    // On any failure every remaining part file is deleted, so the next attempt
                    // downloads all parts afresh rather than resuming.
                    list.ForEach(l =>
                    {
                        string name = l.GetPartFileName();
                        // если зашли сюда это значит один из файлов не смогли создать
                        if (File.Exists(name)) File.Delete(name);
                    });

                    DownloadException(this, "Failed to merge files. Retry.");
                    break;
                }
            }

            // Nothing is written on failure, so ResultFileName is never produced from a partial
            // merge.
            if (!merged) return;

            // Written in one call only after every part has been checked, so completion is raised
            // only for a full-size result.
            File.WriteAllBytes(ResultFileName, bytes);

            DownloadFileCompleted(ResultFileName);
        }

        #region helper structures

        /// <summary>
        /// Структура PartFileName описывает временные файлы
        /// </summary>
        private struct PartFileName
        {
            /// <summary>
            /// Inclusive start offset of the range in the remote file.
            /// </summary>
            public readonly int BeginPos;
            /// <summary>
            /// Exclusive end offset; EndPos - BeginPos is the part length.
            /// </summary>
            public readonly int EndPos;
            private readonly string _fileId;
            private readonly string _fileName;

            public PartFileName(string fileName, int beginPos, int endPos)
            {
                string name = Path.GetFileNameWithoutExtension(fileName);
                _fileId = GetHash(name);
                BeginPos = beginPos;
                EndPos = endPos;
                // The name is begin.end.basename in the temp folder, for example
                // 262144.524288.setup, so the same range of the same file maps to the same path on
                // every run.
                _fileName = BeginPos + "." + EndPos + "." + _fileId;
                _fileName = Path.GetTempPath() + _fileName;
            }

            private static string GetHash(string fileName)
            {
                // Returns the name unchanged.
                return fileName;
            }

            public string GetPartFileName()
            {
                return _fileName;
            }
        }

        #endregion

        /// <summary>
        /// Метод DownloadFileAsync загружает файл в массив байтов.
        /// </summary>
        /// <param name="remoteFilename">Имя файла для загрузки с общего ресурса.</param>
        /// <param name="localFilename">Имя временного файла для сохранения.</param>
        /// <param name="beginPos">Начальный байт в удалённом файле для загрузки.</param>
        /// <param name="endPos">Конечный байт в удалённом файле для загрузки.</param>
        /// <returns>Возвращает количество обработанных байтов.</returns>
        public long DownloadFileAsync(string remoteFilename,
                                      string localFilename,
                                      int beginPos,
                                      int endPos)
        {
            long bytesProcessed = 0;
            // The buffer holds exactly end - begin bytes, while AddRange asks for an inclusive
            // range one byte longer; ProcessResponseStream drops the extra byte.
            int blockFileSize = endPos - beginPos;
            byte[] downloadedFile = new byte[blockFileSize];

            Stream remoteStream = null;
            WebResponse response = null;

            try
            {
                HttpWebRequest request = WebRequest.Create(remoteFilename) as HttpWebRequest;
                if (request != null)
                {
                    // Sets the HTTP Range header to bytes=begin-end.
                    request.AddRange(beginPos, endPos);
                    AsyncCallback readResponse = ar =>
                    {
                        // Called directly on the result of BeginGetResponse, so EndGetResponse
                        // blocks until the response arrives and the method runs synchronously.
                        response = request.EndGetResponse(ar);
                        remoteStream = response.GetResponseStream();

                        ProcessResponseStream(remoteStream, ref bytesProcessed, blockFileSize, ref downloadedFile);
                    };
                    // The response is read here, before the file below is written from it.
                    readResponse(request.BeginGetResponse(null, null));
                }
            }
            catch (Exception exception)
            {
                // A failed or short part writes no file.
                DownloadException(this, exception.Message);
                return bytesProcessed;
            }
            finally
            {
                if (response != null) response.Close();
                if (remoteStream != null) remoteStream.Close();
            }

            // записываем массив байтов в файл
            using (FileStream localStream = File.Create(localFilename))
            {
                // Reached only when the response was read in full, since a short read throws in
                // ProcessResponseStream and returns early from the catch.
                localStream.Write(downloadedFile, 0, blockFileSize);
                localStream.Close();
            }

            return bytesProcessed;
        }

        private long DownloadFileSync(string remoteFilename,
                                      string localFilename,
                                      int beginPos,
                                      int endPos,
                                      int repeatsCount)
        {
            long byteCount = 0;
            string errorMessage = string.Empty;
            bool requestError = false;

            // Same range arithmetic as DownloadFileAsync: an inclusive request one byte longer
            // than this buffer.
            int blockFileSize = endPos - beginPos;
            byte[] downloadedFile = new byte[blockFileSize];

            Stream remoteStream = null;
            WebResponse response = null;

            try
            {
                HttpWebRequest request = WebRequest.Create(remoteFilename) as HttpWebRequest;


                if (request != null)
                {
                    request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                    request.Method = "GET";
                    request.UserAgent = "Mozilla/4.0+(compatible;+MSIE+6.0;+Windows+NT+5.1;+.NET+CLR+1.1.4322)";
                    request.Timeout = -1;
                    request.KeepAlive = true;

                    request.AddRange(beginPos, endPos);

                    response = request.GetResponse();
                    if (response != null)
                    {
                        remoteStream = response.GetResponseStream();
                        remoteStream.ReadTimeout = 10000;


                        ProcessResponseStream(remoteStream, ref byteCount, blockFileSize, ref downloadedFile);

                        // Progress is added when the whole part has been read, before its file is
                        // written, and only on this path.
                        ProgressIncreased(blockFileSize);

                        // записываем массив байтов в файл
                        using (FileStream localStream = File.Create(localFilename))
                        {
                            localStream.Write(downloadedFile, 0, blockFileSize);
                            localStream.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                requestError = true;
            }
            finally
            {
                if (response != null) response.Close();
                if (remoteStream != null) remoteStream.Close();
            }


            // On failure the same range is requested again with one fewer retry left; the part
            // file is written only by an attempt that reads in full.
            if (requestError && repeatsCount > 0)
            {
                return DownloadFileSync(remoteFilename, localFilename, beginPos, endPos, repeatsCount - 1);
            }

            // Only the final failure is reported; earlier failed attempts that lead to a later
            // success raise no event.
            if (!string.IsNullOrEmpty(errorMessage)) DownloadException(this, errorMessage);

            return byteCount;
        }

        private void ProcessResponseStream(Stream remoteStream, ref long bytesProcessed, int blockFileSize,
                                           ref byte[] downloadedFile)
        {
            // Reads in 32 KiB chunks until Read returns 0 at end of stream.
            byte[] buffer = new byte[32768];
            long bytesSize;

            do
            {
                // Read may return fewer bytes than asked for, so each chunk is placed at the
                // running offset rather than at a fixed slot.
                bytesSize = remoteStream.Read(buffer, 0, buffer.Length);

                for (int i = 0; i < bytesSize; i++)
                {
                    // Bytes past the block length are dropped; this is where the extra byte of the
                    // inclusive range request is discarded.
                    if (bytesProcessed + i >= blockFileSize) break;
                    lock (this)
                    {
                        downloadedFile[bytesProcessed + i] = buffer[i];
                    }
                }

                // The counter grows by the full chunk, dropped bytes included, so it can end above
                // blockFileSize but never below it on a complete read.
                System.Threading.Interlocked.Add(ref bytesProcessed, bytesSize);
            } while (bytesSize > 0);

            // A short part is an error, so it is tried again and never written padded.
            if (bytesProcessed < blockFileSize) throw new IOException("The connection closed before the whole part was received.");
        }

        private void CalcResumedProgress()
        {
            int downloadedPartsLength = 0;

            // A part counts by its range length, not by the size of its file on disk.
            _list.ForEach(part =>
            {
                var name = part.GetPartFileName();
                // An existing part file is treated as complete, because both download methods
                // create part files only after a full read.
                if (File.Exists(name))
                    downloadedPartsLength += (part.EndPos - part.BeginPos);
            });

            ProgressRewrite(downloadedPartsLength);
        }

        private void ProgressIncreased(int blockSize)
        {
            // Interlocked.Add keeps the total correct when several parts finish at the same
            // moment.
            System.Threading.Interlocked.Add(ref _downloadProgressLoadedBytes, blockSize);

            ProgressBackend();
        }

        private void ProgressRewrite(int value)
        {
            // Replaces the running total with the resumed amount rather than adding to it, so a
            // second pass does not count finished parts twice.
            System.Threading.Interlocked.Exchange(ref _downloadProgressLoadedBytes, value);
            ProgressBackend();
        }

        private void ProgressBackend()
        {
            long downloaded = _downloadProgressLoadedBytes;
            // Reached only in multipart mode, where _fileSize is above 0; example: 262144 of
            // 600000 bytes gives 26214400 / 600000 = 43 percent.
            int newProgress = (int)(((downloaded) * 100) / (_fileSize));
            // Skips the status message and the event when the whole-number percentage is
            // unchanged, which limits events to at most one per percent.
            if (_downloadProgressPercentage == newProgress) return;


            System.Threading.Interlocked.Exchange(ref _downloadProgressPercentage, newProgress);

            int kiloByte = 1024;
            int megaByte = kiloByte * kiloByte;
            // Below 1 MiB loaded, the message is in kilobytes; from 1048576 bytes up, it switches
            // to megabytes, using integer division in both cases.
            if ((_downloadProgressLoadedBytes / kiloByte) < kiloByte)
                DownloadStatusMessage("Downloaded " + (downloaded / kiloByte) + " kilobytes from " + _fileSize / kiloByte + ".");
            else
                DownloadStatusMessage("Downloaded " + (downloaded / megaByte) + " megabytes from " + _fileSize / megaByte + ".");

            DownloadProgressChanged(_downloadProgressPercentage);
        }

        #region events declaration

        /// <summary>
        /// Part ranges for the current multipart download, set by ProcessMultiPartDownload before
        /// the worker pass, the retry check and the resume count use it.
        /// </summary>
        List<PartFileName> _list;

        /// <summary>
        /// обработчик окончания загрузки с общего ресурса
        /// </summary>
        public delegate void FinishHandler(string fileName);

        // публичное событие
        public event FinishHandler DownloadFileCompleted;

        /// <summary>
        /// обработчик ошибок при загрузки с общего ресурса
        /// </summary>
        /// <param name="downloader"></param>
        /// <param name="exceptionMessage"></param>
        public delegate void ExceptionHandler(FileDownloader downloader, string exceptionMessage);

        // публичное событие
        public event ExceptionHandler DownloadException;

        /// <summary>
        /// обработчик информационных сообщений
        /// </summary>
        /// <param name="statusMessage"></param>
        public delegate void StatusMessageHandler(string statusMessage);

        // публичное событие
        public event StatusMessageHandler DownloadStatusMessage;

        /// <summary>
        /// обработчик прогресса загрузки
        /// </summary>
        /// <param name="progressPercentage"></param>
        public delegate void DownloadProgressChangedHandler(int progressPercentage);

        // публичное событие
        public event DownloadProgressChangedHandler DownloadProgressChanged;

        #endregion events declaration

        #region legacy
        private System.Threading.Thread mainDownloadThread;
        #endregion
    }
}
