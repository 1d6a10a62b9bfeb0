/*
 * Manages the local IIS server for the installer. It installs the web-server role through dism,
 * creates application pools, sites and applications through ServerManager, and stops or starts the
 * sites rooted in an install folder together with their pools. It also reports free ports and the
 * URLs of existing bindings, and grants a folder read-and-execute rights. Most queries first call
 * IsIISInstalled: they pass on its error when the check itself fails and give a neutral answer
 * when IIS is absent. Sites are tied to an install folder by GetSitesByPhysicalPath, and each
 * method opens its own ServerManager and turns exceptions into RetourAvecErreur results instead of
 * throwing.
 */
using System.Diagnostics;
using Microsoft.Web.Administration;
using VallaRix.FW.Helper;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using System.ServiceProcess;
using System.Security.AccessControl;
using System.Security.Principal;


namespace MyInstaller.Engine.Helper;

//https://learn.microsoft.com/fr-fr/iis/manage/powershell/powershell-snap-in-creating-web-sites-web-applications-virtual-directories-and-application-pools
public static class IISHelper
{
	#region IIS  

	/// <summary>
	/// Delegates entirely to RegistryHelper.IsInstalled, so callers tell a failed check
	/// (TryGetRetour false) apart from a successful check whose value is false.
	/// </summary>
	internal static MyException.FW.Classe.RetourAvecErreur<bool> IsIISInstalled()
	{
		return RegistryHelper.IsInstalled();
	}

	/// <summary>
	/// Runs dism synchronously to enable the web-server role and judges the outcome by the exit
	/// code, then by a second registry check before reporting a failure.
	/// </summary>
	internal static IRetourAvecErreur InstallIIS()
	{
		try
		{
			//processus 32 bits sur un système 64 bits : le dism natif est dans Sysnative
			var strDismPath = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Sysnative", "dism.exe") : Path.Combine(Environment.SystemDirectory, "dism.exe");
			// When the computed path does not exist, the bare name is used instead, leaving
			// Process.Start to resolve dism.exe through the normal search path.
			if (!File.Exists(strDismPath))
			{
				strDismPath = "dism.exe";
			}

			// dism writes its log to this fixed file in the temp folder, and on failure the whole
			// file is read back as the error detail.
			var strlogPath = Path.Combine(Path.GetTempPath(), "iis_install.log");

			// /All also enables the parent features of IIS-WebServerRole, /Quiet and /NoRestart
			// keep it unattended, and the window stays hidden.
			var psi = new ProcessStartInfo
			{
				FileName = strDismPath,
				Arguments = $"/Online /Enable-Feature /FeatureName:IIS-WebServerRole /All /Quiet /NoRestart /LogPath:\"{strlogPath}\"",
				CreateNoWindow = true,
				WindowStyle = ProcessWindowStyle.Hidden,
				UseShellExecute = false                   // redirection possible
			};

			using var proc = Process.Start(psi);
			// Process.Start can return null without throwing, which is reported as a dism install
			// failure with an empty detail.
			if (proc == null)
			{
				return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurInstall0, "dism", string.Empty));
			}

			proc.WaitForExit();

			// A non-zero exit code alone is not treated as failure: if the registry check
			// afterwards reports IIS as installed, the call still succeeds.
			if (proc == null || proc.ExitCode != 0)
			{
				var isOk = IsIISInstalled().TryGetRetour(out var valisOk);
				if (isOk && valisOk)
				{
					return RetourAvecErreur.OperationReussie;
				}

				var strcontent = File.Exists(strlogPath) ? File.ReadAllText(strlogPath) : string.Empty;
				// The log text is attached and written to the journal only when IIS is still not
				// detected.
				var ret = new RetourAvecErreur(false, Traduction.rs_ErreurInstall_IIS, strcontent);
				Journal.EcrireErreur(ret.MessageErreur + Environment.NewLine + ret.DetailErreur);
				return ret;
			}

			return RetourAvecErreur.OperationReussie;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<bool>(ex, true);
		}
	}

	/// <summary>
	/// Returns true when at least one site's root application points at pathInstallWebSite, false
	/// when IIS is absent, and the check's own error when the registry lookup fails.
	/// </summary>
	public static RetourAvecErreur<bool> IsWebsiteExistsByPhysicalPath(string pathInstallWebSite)
	{
		try
		{
			#region  verification que IIS est installé

			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				return isiisinstalled;
			}

			if (!isiisinstalledRetour)
			{
				return false;
			}

			#endregion

			using var serverManager = new ServerManager();
			var returnResult = serverManager.GetSitesByPhysicalPath(pathInstallWebSite);
			// A lookup failure is converted to a bool result that carries the same error;
			// otherwise any match at all gives true.
			return !returnResult.TryGetRetour(out var listSite) ? returnResult.ToRetour<bool>() : listSite.Count > 0;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<bool>(ex, true);
		}
	}

	/// <summary>
	/// Keeps the sites whose root application "/" has a virtual directory whose physical path
	/// matches through IsEquals. Sub-applications are ignored, so a site that hosts the folder only
	/// as a child application is not found. Errors come back as a failed result naming the path
	/// instead of an exception.
	/// </summary>
	private static RetourAvecErreur<List<Site>> GetSitesByPhysicalPath(this ServerManager serverManager, string path)
	{
		try
		{
			var sitesByRoot = serverManager.Sites
			                               .Where(s => s.Applications
			                                            .Any(a => string.Equals(a.Path, "/", StringComparison.OrdinalIgnoreCase) &&
			                                                      a.VirtualDirectories.Any(vd => vd.PhysicalPath.IsEquals(path))))
			                               .ToList();
			return sitesByRoot;
		}
		catch (Exception ex)
		{
			return new RetourAvecErreur<List<Site>>(ex, false, "Erreur GetSitesByPhysicalPath " + path);
		}
	}

	/// <summary>
	/// Unlike GetSitesByPhysicalPath, this looks at every application of the site, not only the
	/// root, and compares paths with a plain ordinal case-insensitive comparison.
	/// </summary>
	private static bool IsExistsVirtualDirectoriesByRoot(Site site, string path)
	{
		return
			site.Applications.Any(a => a.VirtualDirectories.Any(
				              vd => string.Equals(vd.PhysicalPath, path, StringComparison.OrdinalIgnoreCase)));
	}

	/// <summary>
	/// Vérifie si un site existe au nom specifié
	/// </summary>
	/// <param name="siteName"></param>
	/// <returns></returns>
	public static RetourAvecErreur<bool> IsWebsiteExistsName(string siteName = "Center")
	{
		try
		{
			#region  verification que IIS est installé

			// Same IIS guard as the other queries: when IIS is absent the answer is false, not an
			// error.
			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				return isiisinstalled;
			}

			if (!isiisinstalledRetour)
			{
				return false;
			}

			#endregion

			using var serverManager = new ServerManager();
			// The name match ignores case, so "center" and "Center" are treated as the same site.
			return serverManager.Sites.Any(s => string.Equals(s.Name, siteName, StringComparison.OrdinalIgnoreCase));
		}
		catch (Exception ex)
		{
			return new RetourAvecErreur<bool>(ex, false, "Erreur GetSitesByPhysicalPath " + siteName);
		}
	}

	/// <summary>
	/// Stops every site rooted at pathInstallWebSite along with its running pools, then waits until
	/// all of them report stopped. Absent IIS counts as success, and so does a service that is not
	/// running.
	/// </summary>
	internal static RetourAvecErreur StopSite(string pathInstallWebSite)
{
	try
	{
		#region verification que IIS est installé

		var isiisinstalled = IsIISInstalled();
		if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
		{
			return isiisinstalled.ToRetourAvecErreur();
		}

		if (!isiisinstalledRetour)
		{
			return RetourAvecErreur.OperationReussie;
		}

		#endregion

		// Only the Running state continues past this point; every other state of the service
		// returns success without touching any site. If that service does not exist, reading its
		// status throws and the catch below reports the stop failure.
		if (!checkServiceRunning())
		{
			return RetourAvecErreur.OperationReussie;
		}

		using var serverManager = new ServerManager();

		// Récupération des sites
		var returnResult = serverManager.GetSitesByPhysicalPath(pathInstallWebSite);
		if (!returnResult.TryGetRetour(out var listSite))
		{
			return returnResult.ToRetourAvecErreur();
		}

		// A set, so a pool shared by several sites is stopped and waited on only once.
		var appPools = new HashSet<ApplicationPool>();

		// 1. Arrêt des sites + collecte des AppPools liés
		foreach (var site in listSite)
		{
			// Sites already Stopped or Stopping, as checked through IsIn, are not asked to stop
			// again.
			if (!site.State.IsIn(ObjectState.Stopped, ObjectState.Stopping))
			{
				site.Stop();
			}

			// AppPools associés à ce site
			var appPool = GetAppsPoolBySite(site, serverManager).Where(p => !p.State.IsIn(ObjectState.Stopped, ObjectState.Stopping)).ToList();
			appPools.AddRange(appPool);
			foreach (var pool in appPool)
			{
				pool.Stop();
			}
		}

		// The states of the sites and of the collected pools are polled afterwards instead of
		// relying on the Stop calls alone.
		return checkSiteStop(listSite, appPools);
	}
	catch (Exception ex)
	{
		Journal.EcrireException(ex);
		return new RetourAvecErreur(ex, false, Traduction.rs_ImpossibleArreterIIS);
	}
}

/// <summary>
/// Gathers the site's default pool from ApplicationDefaults plus the pool of each application,
/// matched by name ignoring case. Names with no existing pool are skipped, and the set drops
/// repeats when several applications share a pool.
/// </summary>
private static HashSet<ApplicationPool> GetAppsPoolBySite(Site site, ServerManager serverManager)
{
	var hashreturn = new HashSet<ApplicationPool>();

	// Pool par défaut du site
	var rootApp = serverManager.ApplicationPools.FirstOrDefault(p =>
		string.Equals(p.Name, site.ApplicationDefaults.ApplicationPoolName, StringComparison.OrdinalIgnoreCase));

	if (rootApp != null)
	{
		hashreturn.Add(rootApp);
	}

	// Sous-applications explicitement référencées
	foreach (var app in site.Applications)
	{
		var pool = serverManager.ApplicationPools.FirstOrDefault(p => string.Equals(p.Name, app.ApplicationPoolName, StringComparison.OrdinalIgnoreCase));

		if (pool != null)
		{
			hashreturn.Add(pool);
		}
	}

	return hashreturn;
}

/// <summary>
/// Polls once per second for up to 120 rounds (i runs from 0 to 119000 in steps of 1000), so about
/// two minutes plus checking time. It succeeds as soon as no site and no pool is outside Stopped or
/// Stopping; after the last sleep it returns the stop-failure message.
/// </summary>
private static RetourAvecErreur checkSiteStop(List<Site> listSite, HashSet<ApplicationPool> appPools)
{
	for (var i = 0; i < 120000; i += 1000)
	{
		// toutes les sites et appPool sont arrêtés 
		if (!listSite.Any(s => !s.State.IsIn(ObjectState.Stopped, ObjectState.Stopping)) && !appPools.Any(p => !p.State.IsIn(ObjectState.Stopped, ObjectState.Stopping)))
		{
			return RetourAvecErreur.OperationReussie; // retour si tout est stoppé
		}

		Thread.Sleep(1000); // attente 1 seconde avant de recommencer    
	}

	return new RetourAvecErreur(false, Traduction.rs_ImpossibleArreterIIS);
}

/// <summary>
/// Starts the pools before their sites. Unlike StopSite, absent IIS is an error here, but a service
/// that is not running still returns success without starting anything.
/// </summary>
internal static RetourAvecErreur StartSite(string pathInstallWebSite)
{
	try
	{
		#region verification que IIS est installé

		var isiisinstalled = IsIISInstalled();
		if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
		{
			return isiisinstalled.ToRetourAvecErreur();
		}

		if (!isiisinstalledRetour)
		{
			return new RetourAvecErreur(false, Traduction.rs_IIS_Non_installe);
		}

		if (!checkServiceRunning())
		{
			return RetourAvecErreur.OperationReussie;
		}

		#endregion


		using var serverManager = new ServerManager();
		// Récupération des sites
		var returnResult = serverManager.GetSitesByPhysicalPath(pathInstallWebSite);
		if (!returnResult.TryGetRetour(out var listSite))
		{
			return returnResult.ToRetourAvecErreur();
		}

		foreach (var site in listSite)
		{
			// Pools already Started or Starting are skipped, while site.Start is called whatever
			// the site's current state is.
			var appPools = GetAppsPoolBySite(site, serverManager).Where(p => !p.State.IsIn(ObjectState.Started, ObjectState.Starting)).ToList();
			foreach (var element in appPools)
			{
				element.Start();
			}

			// démarré les sites
			site.Start();
		}

		// No wait follows, so success means the start calls returned, not that the sites are
		// confirmed running.
		return RetourAvecErreur.OperationReussie;
	}
	catch (Exception ex)
	{
		Journal.EcrireException(ex);
		return new RetourAvecErreur(ex, false, Traduction.rs_ImpossibleDemarrageIIS);
	}
}

	private static bool checkServiceRunning()
{
		return getStatusService(ConstanteInstaller.SERVICE_NAME) == ServiceControllerStatus.Running;
}

/// <summary>
/// The controller is disposed right after its Status is read; an unknown service name makes reading
/// Status throw, and the callers' catch blocks handle it.
/// </summary>
private static ServiceControllerStatus getStatusService(string serviceName)
{
	using var sc = new ServiceController(serviceName);
	return sc.Status;
}

	/// <summary>
	/// Creates the pool only when no pool has exactly this name (a case-sensitive comparison here).
	/// An existing pool is left with its current settings and reported as success. mode is written
	/// to ManagedRuntimeVersion.
	/// </summary>
	internal static RetourAvecErreur CreerPoolApplication(string appPoolName, bool activeAppPool32bsModeCompatibleWith64BitOs, ManagedPipelineMode managedPipelineMode,
		ProcessModelIdentityType processModelIdentityType, string mode)
	{

		try
		{
			using var serverManager = new ServerManager();

			if (serverManager.ApplicationPools.FirstOrDefault(ap => ap.Name == appPoolName) != null)
			{
				//pool existant
				return RetourAvecErreur.OperationReussie;
			}

			// Add App Pool
			var pool = serverManager.ApplicationPools.Add(appPoolName);
			pool.ManagedRuntimeVersion = mode;
			pool.Enable32BitAppOnWin64 = activeAppPool32bsModeCompatibleWith64BitOs;
			pool.ManagedPipelineMode = managedPipelineMode;
			pool.ProcessModel.IdentityType = processModelIdentityType;

			// Nothing is written to the IIS configuration until CommitChanges runs.
			serverManager.CommitChanges();

			return RetourAvecErreur.OperationReussie;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur(ex, true, Traduction.rs_ImpossibleCreerAppPool + " " + appPoolName);
		}
	}

	internal static RetourAvecErreur CreerSite(string strsiteName, string protocol, int port, string pathBin, string modeWebsiteAppPoolName, string host)
	{
		try
		{
			using var serverManager = new ServerManager();
			// https://learn.microsoft.com/en-us/iis/configuration/system.applicationhost/sites/site/
			var strbindingInformation = !string.IsNullOrEmpty(host) ? $"*:{port}:{host}" : $"*:{port}:";
			var site = serverManager.Sites.Add(strsiteName, protocol, strbindingInformation, pathBin);
			// The pool is assigned by name only and is not checked to exist.
			site.ApplicationDefaults.ApplicationPoolName = modeWebsiteAppPoolName;
			serverManager.CommitChanges();
			return RetourAvecErreur.OperationReussie;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur(ex ,true,  Traduction.rs_ImpossibleCreerSite + " " + strsiteName);
		}
	}

	/// <summary>
	/// Adds applicationName under siteName only when the site exists and has no application with
	/// that exact path. A missing site or an existing application returns success without any
	/// change. applicationName is compared with Application.Path, so it must be written in path
	/// form, such as "/Center".
	/// </summary>
	internal static RetourAvecErreur CreerApplication(string siteName, string applicationName, string fullPathApplicationName, string applicationPoolName)
	{
		try
		{
			using var serverManager = new ServerManager();
			// https://learn.microsoft.com/en-us/iis/configuration/system.applicationhost/sites/site/
			var site = serverManager.Sites.FirstOrDefault(s => s.Name == siteName);

			if (site != null)
			{
				var applicationCenter = site.Applications.FirstOrDefault(a => a.Path == applicationName);

				if (applicationCenter == null)
				{
					var newApp = site.Applications.Add(applicationName, fullPathApplicationName);
					newApp.ApplicationPoolName = applicationPoolName;
					serverManager.CommitChanges();
				}
			}

			return RetourAvecErreur.OperationReussie;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur(ex,  true,  Traduction.rs_ImpossibleCreerApplication + " " + applicationName);
		}
	}

	/// <summary>
	/// Retourne les ports disponibles
	/// </summary>
	/// <param name="pathInstallWebSite"></param>
	/// <returns></returns>
	public static RetourAvecErreur<List<int>> GetPortsCenterDisponible(string pathInstallWebSite)
	{
		// The candidate ports are fixed here; the result is the subset not bound by other IIS
		// sites.
		return GetPortsDisponible(pathInstallWebSite,
		                          [8080, 8081, 8082, 80, 443]);
	}


	/// <summary>
	/// Retourne les ports disponibles
	/// </summary>
	/// <param name="pathInstallCenter"></param>
	/// <returns></returns>
	internal static RetourAvecErreur<List<int>> GetPortsMOMAdminsDisponible(string pathInstallCenter)
	{
		// The candidates are the thousand ports from 8000 through 8999.
		return GetPortsDisponible(pathInstallCenter,
		                          Enumerable.Range(8000, 1000).ToHashSet());
	}


	/// <summary>
	/// Returns the candidate ports that no site binds, skipping sites that already host
	/// pathInstallCenter so the ports of the site being reinstalled count as free. With IIS absent,
	/// every candidate is returned. For example, candidates 8080, 8081, 8082, 80 and 443, with
	/// another site bound on 80 and 8080, give 8081, 8082 and 443.
	/// </summary>
	private static RetourAvecErreur<List<int>> GetPortsDisponible(string pathInstallCenter, HashSet<int> ports)
	{
		try
		{
			#region  verification que IIS est installé
			//non installé, oui d'office car ce ne sont pas des ports actuellement utilisé
			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				return isiisinstalled.ToRetour(new List<int>());
			}

			if (!isiisinstalledRetour)
			{
				return ports.ToList();
			}

			#endregion

			// 2. Lister les ports déjà utilisés par les sites IIS
			var portsUtilisesIIS = new List<int>();


			using var serverManager = new ServerManager();
			foreach (var site in serverManager.Sites)
			{
				// This uses the check over every application, so a site that has the folder under
				// any of its applications is skipped, not only one rooted there.
				if (IsExistsVirtualDirectoriesByRoot(site, pathInstallCenter))
				{
					continue;
				}

				// Bindings whose EndPoint is null contribute no port.
				portsUtilisesIIS.AddRange(site.Bindings.Where(b => b.EndPoint != null).Select(b => b.EndPoint.Port));
			}

			var portsUtilisesIISSet = portsUtilisesIIS.Distinct().ToHashSet();

			// 3. Calculer les ports libres
			return ports.Except(portsUtilisesIISSet).ToList();
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<List<int>>(ex, true);
		}
	}

	/// <summary>
	/// Methode appelée par le service Updater.
	/// </summary>
	/// <param name="pathInstallWebSite"></param>
	/// <returns></returns>
	public static RetourAvecErreur<int> GetPortCenter(string pathInstallWebSite)
	{
		try
		{
			#region verification que IIS est installé

			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				// A failed check returns 0 together with its error.
				return isiisinstalled.ToRetour(0);
			}

			if (!isiisinstalledRetour)
			{
				return 8080;
			}

			#endregion

			using var serverManager = new ServerManager();
			var result1 = serverManager.GetSitesByPhysicalPath(pathInstallWebSite);
			if (!result1.TryGetRetour(out var listSite))
			{
				return result1.ToRetour<int>();
			}

			// The port of the first binding of the first matching site is returned. 8080 is the
			// answer when no site is rooted at the path or that site has no bindings.
			var site = listSite.FirstOrDefault();
			if (site == null || site.Bindings.Count == 0)
			{
				return 8080;
			}

			return site.Bindings[0].EndPoint.Port;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<int>(ex, true);
		}
	}

	/// <summary>
	/// Methode appelée par le service Updater.
	/// </summary>
	/// <returns></returns>
	public static RetourAvecErreur<string> GetURLServiceDiscoveryAdmin()
	{
		try
		{
			#region verification que IIS est installé

			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				return isiisinstalled.ToRetour<string>();
			}

			if (!isiisinstalledRetour)
			{
				return new RetourAvecErreur<string>(string.Empty, false, Traduction.rs_IIS_Non_installe);
			}

			#endregion

			using var serverManager = new ServerManager();
			// The site is found by the fixed admin name, not by path. A missing site or a site
			// with no binding gives an empty string with no error message, so callers must test
			// for empty.
			var site = serverManager.Sites.FirstOrDefault(s => string.Equals(s.Name, ConstanteInstaller.SITE_NAME_ADMIN, StringComparison.OrdinalIgnoreCase));

			if (site == null || site.Bindings.Count == 0)
			{
				return new RetourAvecErreur<string>(string.Empty, true);
			}

			var binding = site.Bindings[0];
			var protocol = binding.Protocol;
			var host = string.IsNullOrEmpty(binding.Host) ? "localhost" : binding.Host;
			var port = binding.EndPoint.Port;
			return new RetourAvecErreur<string>($"{protocol}://{host}:{port}", true);
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<string>(ex, true, Traduction.rs_ErreurRecupUrlMomAdmin);
		}
	}


	/// <summary>
	/// Finds the site rooted at RootPath followed by ConstanteInstaller.FIXED_PATH_SECURITY,
	/// falling back to the admin site by name when none matches, and builds its URL the same way as
	/// GetURLServiceDiscoveryAdmin.
	/// </summary>
	internal static RetourAvecErreur<string> GetURLSecurity_V1AspNetCore(string RootPath)
	{
		try
		{
			#region verification que IIS est installé

			var isiisinstalled = IsIISInstalled();
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour))
			{
				return isiisinstalled.ToRetour<string>();
			}

			if (!isiisinstalledRetour)
			{
				return new RetourAvecErreur<string>(string.Empty, false, Traduction.rs_IIS_Non_installe);
			}

			#endregion

			// The path is built by plain concatenation, not Path.Combine, so the constant must
			// carry its own separator when RootPath ends without one.
			using var serverManager = new ServerManager();

			// Récupération des sites
			var result = serverManager.GetSitesByPhysicalPath(RootPath + ConstanteInstaller.FIXED_PATH_SECURITY);
			if (!result.TryGetRetour(out var listSite))
			{
				return result.ToRetour<string>();
			}

			if (listSite.Count == 0)
			{
				var site = serverManager.Sites.FirstOrDefault(s => string.Equals(s.Name, ConstanteInstaller.SITE_NAME_ADMIN, StringComparison.OrdinalIgnoreCase));
				if (site != null)
				{
					listSite.Add(site);
				}
			}

			// More than one matching site is handled like none: the URL is built only when exactly
			// one site remains and it has a binding.
			if (listSite.Count != 1 || listSite.First().Bindings.Count == 0)
			{
				return new RetourAvecErreur<string>(string.Empty, true);
			}

			var binding = listSite.First().Bindings[0];
			var protocol = binding.Protocol;
			var host = string.IsNullOrEmpty(binding.Host) ? "localhost" : binding.Host;
			var port = binding.EndPoint.Port;

			return new RetourAvecErreur<string>($"{protocol}://{host}:{port}", true);
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<string>(ex, true, Traduction.rs_ErreurRecupUrlMomAdmin);
		}
	}

	/// <summary>
	/// "protocole://hôte:port" du site dont la racine est pathInstallWebSite, https d'abord ; vide sans site.
	/// </summary>
	internal static RetourAvecErreur<string> GetSslBindingFromSitePath(string pathInstallWebSite)
	{
		try
		{
			var isiisinstalled = IsIISInstalled();
			// Unlike the other queries, a failed check and an absent IIS both go through ToRetour
			// with an empty string.
			if (!isiisinstalled.TryGetRetour(out var isiisinstalledRetour) || !isiisinstalledRetour)
			{
				return isiisinstalled.ToRetour(string.Empty);
			}

			using var serverManager = new ServerManager();
			var returnResult = serverManager.GetSitesByPhysicalPath(pathInstallWebSite);
			if (!returnResult.TryGetRetour(out var listSite))
			{
				return returnResult.ToRetour<string>();
			}

			var binding = listSite.SelectMany(s => s.Bindings).OrderBy(b => b.Protocol != "https").FirstOrDefault();
			if (binding == null)
			{
				return string.Empty;
			}

			var host = string.IsNullOrEmpty(binding.Host) ? "localhost" : binding.Host;
			return $"{binding.Protocol}://{host}:{binding.EndPoint.Port}";
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur<string>(ex, true, Traduction.rs_ErreurRecupUrlMomAdmin);
		}
	}

	/// <summary>
	/// Donne aux identités IIS (IIS_IUSRS) la lecture et l'exécution du dossier ; hors Windows le site tourne sous
	/// l'utilisateur du service, rien à faire.
	/// </summary>
	internal static RetourAvecErreur AttribuerDroitsRepertoire(string chemin)
	{
		try
		{
			// On other systems nothing is changed and success is returned.
			if (OperatingSystem.IsWindows())
			{
				var dossier = new DirectoryInfo(chemin);
				var securite = dossier.GetAccessControl();
				// Allows read and execute for the given well-known SID rather than an account
				// name, inherited by subfolders and files with no propagation limit.
				securite.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier("S-1-5-32-568"), FileSystemRights.ReadAndExecute,
				                                                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
				// The added rule takes effect only once the modified security is written back
				// here.
				dossier.SetAccessControl(securite);
			}

			return RetourAvecErreur.OperationReussie;
		}
		catch (Exception ex)
		{
			Journal.EcrireException(ex);
			return new RetourAvecErreur(ex, true);
		}
	}

	#endregion
}
