using System;
using System.Collections.Generic;
using System.Linq;
using RenreNia.Net.HtmlParserEngine;
using System.Runtime.Serialization.Formatters.Binary;
using SiteDumperCore.Settings;
using System.Runtime.Serialization;
using System.Threading;
using System.Net.Security;
using System.IO;

namespace SiteDumperCore
{
    [Serializable]
    public class DownloadProjectManager
    {
        /// <summary>
        /// Method pointer for an asynchronous call in <see cref="PerformDownload"/>
        /// </summary>
        public delegate void BeginDownload();
        /// <summary>
        /// Method pointer for an asynchronous call in <see cref="PerformInitialization"/>
        /// </summary>
        public delegate void BeginInitialization();
        /// <summary>
        /// Method pointer for an asynchronous call in <see cref="SetProjectStatus"/>
        /// </summary>
        public delegate void BeginSetProjectStatus(DownloadProjectStatus newStatus);
        
        
        /// <summary>
        /// The default project name.
        /// </summary>
        public const string ProjectNameRoot = "New Project";
        /// <summary>
        /// the project file name, used to persist status between user invocations.
        /// </summary>
        public const string ProjectFileName = "project.dmp";

        /// <summary>
        /// Defines which projects folder the <see cref="DownloadProjectManager"/> should search.
        /// </summary>
        public static string ProjectsFolder = null;

        /// <summary>
        /// Used to synchronize access to save/load functionality.
        /// </summary>
        public static object managerLock = new object();

        /// <summary>
        /// The manager identifier.
        /// </summary>
        private string managerId;
        /// <summary>
        /// The project folder.
        /// </summary>
        private string projectFolder;
        /// <summary>
        /// The project name.
        /// </summary>
        private string projectName;
        /// <summary>
        /// The project settings.
        /// </summary>
        private ProjectSettings settings;
        /// <summary>
        /// The project status.
        /// </summary>
        private DownloadProjectStatus projectStatus;
        /// <summary>
        /// The cancel download flag.
        /// </summary>
        private bool cancelDownload;
        /// <summary>
        /// The cancel initialization flag.
        /// </summary>
        private bool cancelInitialization;
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadProjectManager"/> class.
        /// </summary>
        private DownloadProjectManager()
        {
            managerId = Guid.NewGuid().ToString();
            settings = new ProjectSettings();
        }

        /// <summary>
        /// Gets or sets the project settings.
        /// </summary>
        /// <value>The project settings.</value>
        public ProjectSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; }
        }
        /// <summary>
        /// Gets or sets the project folder.
        /// </summary>
        /// <value>The project folder.</value>
        public string ProjectFolder
        {
            get { return projectFolder; }
            set { projectFolder = value; }
        }
        /// <summary>
        /// Gets or sets the project status.
        /// </summary>
        /// <value>The project status.</value>
        public DownloadProjectStatus ProjectStatus
        {
            get { return projectStatus; }
            set { projectStatus = value; }
        }

        /// <summary>
        /// Gets the project file.
        /// </summary>
        /// <value>The project file.</value>
        public string ProjectFile
        {
            get { return Path.Combine(ProjectFolder, ProjectFileName); }
        }

        /// <summary>
        /// Gets or sets the manager id.
        /// </summary>
        /// <value>The manager id.</value>
        public string ManagerId
        {
            get { return managerId; }
            set { managerId = value; }
        }

        /// <summary>
        /// Loads all project managers found in the <see cref="ProjectsFolder"/>
        /// </summary>
        /// <returns></returns>
        public static DownloadProjectManager[] LoadManagers()
        {
            if (!Directory.Exists(ProjectsFolder))
            {
                return new DownloadProjectManager[] { };
            }
            List<DownloadProjectManager> result = new List<DownloadProjectManager>();
            foreach (var subDir in Directory.GetDirectories(ProjectsFolder))
            {
                string projectFile = Path.Combine(subDir, ProjectFileName);
                if (File.Exists(projectFile))
                {
                    var manager = DownloadProjectManager.Load(projectFile);
                    if (manager != null)
                    {
                        result.Add(manager);
                    }
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Creates a new download project manager with the next valid, automatically generated
        /// destination folder name and project name.
        /// </summary>
        /// <returns></returns>
        public static DownloadProjectManager NewManager()
        {
            int index = 1;
            if (Directory.Exists(ProjectsFolder))
            {
                index = Directory.GetDirectories(ProjectsFolder).Length + 1;
            }
            string destFolderAttempt = index.ToString();
            while (Directory.Exists(Path.Combine(ProjectsFolder, destFolderAttempt)))
            {
                index++;
                destFolderAttempt = index.ToString();
            }

            string projectNameAttempt = ProjectNameRoot;
            int projectIndex = 1;
            while (IsNameTaken(projectNameAttempt))
            {
                projectIndex++;
                projectNameAttempt = String.Format("{0} ({1})", ProjectNameRoot, projectIndex);
            }

            string destFolder = Path.Combine(ProjectsFolder, destFolderAttempt);
            DownloadProjectManager manager = new DownloadProjectManager();
            manager.ProjectName = projectNameAttempt;
            manager.ProjectFolder = destFolder;
            manager.ProjectStatus = DownloadProjectStatus.New;
            manager.Save();
            return manager;
        }
        /// <summary>
        /// Saves the current manager instance.
        /// </summary>
        public void Save() {
            lock (managerLock)
            {
                if (!Directory.Exists(ProjectFolder))
                {
                    Directory.CreateDirectory(ProjectFolder);
                }
                using (System.IO.Stream streamOut = new System.IO.FileStream(ProjectFile, FileMode.Create))
                {
                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(streamOut, this);
                }
            }
        }
        /// <summary>
        /// Loads a download project manager from the specified project file.
        /// </summary>
        /// <param name="projectFile">The project file.</param>
        /// <returns></returns>
        public static DownloadProjectManager Load(string projectFile)
        {
            lock (managerLock)
            {
                using (System.IO.Stream streamIn = new System.IO.FileStream(projectFile, FileMode.Open))
                {
                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    DownloadProjectManager manager = (DownloadProjectManager)formatter.Deserialize(streamIn);
                    streamIn.Close();
                    return manager;
                }
            }
        }
        /// <summary>
        /// Indicates whether name is taken.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns></returns>
        public static bool IsNameTaken(string projectName)
        {
            foreach (DownloadProjectManager manager in DownloadProjectManager.LoadManagers())
            {
                if (manager.ProjectName == projectName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes the download project.
        /// </summary>
        public void Delete()
        {
            lock (managerLock)
            {
                if (Directory.Exists(ProjectFolder))
                {
                    Directory.Delete(ProjectFolder, true);
                }
            }
        }

        /// <summary>
        /// Performs the initialization step for the current download project manager instance.
        /// </summary>
        public void PerformInitialization()
        {
            cancelInitialization = false;
            int count = 0;
            while (!cancelInitialization && count < 1000)
            {
                count++;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Performs the download step for this download project manager instance.
        /// </summary>
        public void PerformDownload()
        {
            cancelDownload = false;
            int count = 0;
            while (!cancelDownload && count < 1000)
            {
                count++;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Sets the project status.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void SetProjectStatus(DownloadProjectStatus newStatus)
        {
            ProjectStatus = newStatus;
            Save();
        }

        /// <summary>
        /// Requests the <see cref="PerformDownload"/> method to cancel.
        /// </summary>
        public void CancelDownload()
        {
            cancelDownload = true;
        }
        /// <summary>
        /// Requests the <see cref="PerformInitialization"/> method to cancel.
        /// </summary>
        public void CancelInitialization()
        {
            cancelInitialization = true;
        }
    }
}
