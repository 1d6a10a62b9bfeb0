/*
 * Routes product version queries, product information lookups and downloads to the online updater
 * API client, the installation share client or a cache, depending on the configured referent mode.
 * Initialiser must run before any other method, because it reads the mode and channel code from
 * persistence and rebuilds the clients and the cache that every other method reads from these
 * static fields. Downloads go through the cache, which receives one of the two private download
 * functions. The share download falls back to the API download in Managed mode. All state is
 * static and shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using MyCache.Interface;
using VallaRix.FW.Helper;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Helper;
using MyPersistance.Interface;
using MySharedProduct.Interface;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;
using MyUpdaterAPI.Interface;

namespace MyProductAccess.Facade
{
	public static class AccessProduit
	{
		/// <summary>
		/// Created by Initialiser only in the modes it lists, so each method dereferences this
		/// field or the share client only in the modes that create it.
		/// </summary>
		private static IUpdaterAPIClient oureferentApi;

		private static IPartageProduitClient referentInstal;

		private static ICache cache;

		/// <summary>
		/// Stays Managed until a successful Initialiser call replaces it.
		/// </summary>
		private static EnumModeReferent modeReferent = EnumModeReferent.Managed;

		/// <summary>
		/// Channel code read from the referent configuration and passed to the API's LastVersion
		/// and ProductsInformations calls.
		/// </summary>
		private static string config;

		public static RetourAvecErreur Initialiser(IPersistance persistance)
		{
			RetourAvecErreur<ConfigReferent> retourAvecErreur = persistance.GetConfigReferent();
			// If reading the configuration fails, its error is returned and the previous mode,
			// clients and cache are left unchanged.
			if (!RetourAvecErreurHelper.TryGetRetour((IRetourAvecErreur<ConfigReferent>)retourAvecErreur, out var outRetour))
			{
				return RetourAvecErreurHelper.ToRetourAvecErreur((IRetourAvecErreur)retourAvecErreur);
			}
			modeReferent = outRetour.Mode;
			config = outRetour.ChannelCode;
			// The previous clients are disposed before new ones are built, so repeated Initialiser
			// calls do not leave earlier instances open.
			referentInstal?.Dispose();
			oureferentApi?.Dispose();
			// Mode to client mapping: the API client exists in every mode except Customized, and the
			// share client exists only in Managed and Customized. Managed is the only mode holding
			// both.
			if (modeReferent != EnumModeReferent.Customized)
			{
				oureferentApi = Fabrique<IUpdaterAPIClient>.Fabriquer();
			}
			if (modeReferent.IsIn(EnumModeReferent.Managed, EnumModeReferent.Customized))
			{
				referentInstal = Fabrique<IPartageProduitClient>.Fabriquer();
			}
			// The cache is built in every mode and initialised from the same persistence.
			cache = Fabrique<ICache>.Fabriquer();
			cache.Initialiser(persistance);
			return RetourAvecErreur.OperationReussie;
		}

		public static RetourAvecErreur<string> Ping()
		{
			// In Managed mode both sources must answer. A share failure is returned without
			// pinging the API.
			if (modeReferent == EnumModeReferent.Managed)
			{
				RetourAvecErreur<string> retourAvecErreur = referentInstal.Ping();
				if (!retourAvecErreur.IsOperationReussie)
				{
					return retourAvecErreur;
				}
				return oureferentApi.Ping();
			}
			if (modeReferent == EnumModeReferent.Customized)
			{
				return referentInstal.Ping();
			}
			return oureferentApi.Ping();
		}

		public static RetourAvecErreur<List<Produit>> GetLastVersion(EnumEdition edition, List<(EnumProduit enumProduit, EnumPlatform platform)> listeProduit, bool isFromClientUpdater, bool isLastPublished)
		{
			// An empty request succeeds with an empty list without consulting any source.
			if (listeProduit.Count == 0)
			{
				return new RetourAvecErreur<List<Produit>>(new List<Produit>(), true);
			}
			if (modeReferent == EnumModeReferent.UnManaged)
			{
				return oureferentApi.LastVersion(edition, listeProduit, config);
			}
			if (modeReferent.IsIn(EnumModeReferent.Managed, EnumModeReferent.Customized))
			{
				return referentInstal.LastVersion(edition, listeProduit, isLastPublished);
			}
			// Only a Referent-mode request from the client updater that does not ask for the last
			// published version is served from the cache's complete edition. For example, Referent
			// with isFromClientUpdater true and isLastPublished false reaches the cache, while the
			// same call with isLastPublished true falls through to the API.
			if (modeReferent == EnumModeReferent.Referent && isFromClientUpdater && !isLastPublished)
			{
				return (RetourAvecErreur<List<Produit>>)cache.GetVersionEditionComplete(edition);
			}
			return oureferentApi.LastVersion(edition, listeProduit, config);
		}

		public static RetourAvecErreur<List<ProduitInformation>> GetProductsInformations(EnumEdition edition, List<Produit> produits)
		{
			// Referent and UnManaged use the API, and Managed and Customized use the share. This
			// matches Initialiser, which creates no API client in Customized mode.
			if (modeReferent.IsIn(EnumModeReferent.Referent, EnumModeReferent.UnManaged))
			{
				return oureferentApi.ProductsInformations(edition, produits, config);
			}
			return referentInstal.ProductsInformations(edition, produits);
		}

		public static RetourAvecErreur<List<ProduitInformation>> GetProductsInformationsParCode(string codeProduit, List<(EnumProduit, EnumPlatform)> produits)
		{
			if (modeReferent.IsIn(EnumModeReferent.Referent, EnumModeReferent.UnManaged))
			{
				return oureferentApi.ProductsInformationsParCode(codeProduit, produits);
			}
			return referentInstal.ProductsInformationsParCode(codeProduit, produits);
		}

		public static async Task<RetourAvecErreur<List<ProduitTelecharged>>> Telecharger(List<(Produit produit, string path, long size, string fichierMd5)> produits, Func<UpdaterProgressionCallbackStruct, Task> callbackTelechargement, bool isFromClientUpdater)
		{
			// For example, a client-updater request in Managed mode is refused with a translated
			// error before the cache is consulted.
			if (isFromClientUpdater && modeReferent != EnumModeReferent.Referent)
			{
				return new RetourAvecErreur<List<ProduitTelecharged>>(Traduction.rs_UpdaterNonConfigReferent);
			}
			// Client-updater requests are served only in Referent mode. Managed and Customized
			// download from the share, while Referent and UnManaged use the online service.
			return await cache.GetProduitsTelecharged(produits, isFromClientUpdater, (modeReferent == EnumModeReferent.Customized || modeReferent == EnumModeReferent.Managed) ? ((Func<Produit, string, string, long, string, Func<UpdaterProgressionCallbackStruct, Task>, Task<RetourAvecErreur>>)TelechargeProduitPartage) : TelechargeProduitUpdater, callbackTelechargement);
		}

		/// <summary>
		/// Passes straight to the cache, which Initialiser must have created.
		/// </summary>
		public static RetourAvecErreur PersisterEditionVersionCompleteTelecharged(EnumEdition edition, MyVersion version)
		{
			return cache.PersisterEditionVersionCompleteTelecharged(edition, version);
		}

		private static async Task<RetourAvecErreur> TelechargeProduitUpdater(Produit produit, string nomFichier, string path, long size, string checksum, Func<UpdaterProgressionCallbackStruct, Task> progressDelegate)
		{
			// Label made of the product and platform names, used only in progress and error
			// messages.
			string nomProduit = produit.EnumProduit.GetLibelle() + "_" + produit.Platform.GetLibelle() + "_";
			return await RetryRetourAvecErreurHelper.RetryRetourAvecErreurAsync(async delegate
			{
				try
				{
					RetourAvecErreur<string> retourUrl = oureferentApi.GetProductURL(produit.EnumProduit.ToEdition(), nomFichier);
					// A failed URL lookup is returned as the attempt's result without contacting
					// the server.
					if (!RetourAvecErreurHelper.TryGetRetour((IRetourAvecErreur<string>)retourUrl, out var url))
					{
						return RetourAvecErreurHelper.ToRetourAvecErreur((IRetourAvecErreur)retourUrl);
					}
					Uri uri = new Uri(url);
					using HttpClient httpClient = new HttpClient();
					httpClient.DefaultRequestHeaders.Clear();
					using HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
					// A non-success HTTP status throws here and is handled by the catch below.
					httpResponseMessage.EnsureSuccessStatusCode();
					await using Stream stream = await httpResponseMessage.Content.ReadAsStreamAsync();
					return await AsyncChunks.TelechargeFileAsync(string.Format(Traduction.rs_TelechargementDeX, nomProduit), size, checksum, stream, path, progressDelegate);
				}
				catch (Exception e)
				{
					// The partial file is removed and the exception logged, so the next attempt
					// starts from an empty path.
					AsyncChunks.CleanFile(path);
					Journal.EcrireException(e);
					return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurTelechargementX, nomProduit));
				}
			}, 1000, 3);
		}

		private static async Task<RetourAvecErreur> TelechargeProduitPartage(Produit produit, string nomFichier, string path, long size, string checksum, Func<UpdaterProgressionCallbackStruct, Task> progressDelegate)
		{
			string nomProduit = produit.EnumProduit.GetLibelle() + "_" + produit.Platform.GetLibelle() + "_";
			return await RetryRetourAvecErreurHelper.RetryRetourAvecErreurAsync(async delegate
			{
				try
				{
					// The share copy receives the expected size, a translated progress label, the
					// file name and the target path.
					IRetourAvecErreur retourAvecErreur = await referentInstal.GetFile(produit, size, string.Format(Traduction.rs_CopieDeX, nomProduit), nomFichier, path, progressDelegate);
					if (!retourAvecErreur.IsOperationReussie)
					{
						// The partial copy is removed before the fallback writes to the same path.
						// The fallback runs only in Managed mode, and it brings its own retry loop
						// nested inside this one; in Customized mode the share's error is returned.
						AsyncChunks.CleanFile(path);
						if (modeReferent != EnumModeReferent.Customized)
						{
							return await TelechargeProduitUpdater(produit, nomFichier, path, size, checksum, progressDelegate);
						}
						return RetourAvecErreurHelper.ToRetourAvecErreur(retourAvecErreur);
					}
					// After a successful copy, the result of CleanFile, given the expected size
					// and checksum, becomes the download's result.
					return AsyncChunks.CleanFile(path, size, checksum);
				}
				catch (Exception e)
				{
					// As in the API download, the partial file is removed before another attempt,
					// but this error also carries the exception.
					AsyncChunks.CleanFile(path);
					Journal.EcrireException(e);
					return new RetourAvecErreur(e, true, string.Format(Traduction.rs_ErreurTelechargementX, nomProduit));
				}
			}, 1000, 3);
		}

		public static RetourAvecErreur SupprimerInstall(bool garderDerniereVersionTelecharged)
		{
			// Emptying is delegated to the cache, and the flag is passed on unchanged.
			return cache.Vider(garderDerniereVersionTelecharged);
		}
	}
}
