/*
 * Wraps a gRPC update service behind methods that return RetourAvecErreur results instead of
 * throwing. The constructor builds a single HttpClient, GrpcChannel and generated
 * Update.UpdateClient, and every call goes through that client. Each method converts domain values
 * and enums into a request message, sends it synchronously, then reads the reply's oneof case: a
 * Retour code becomes an error result, and a payload is mapped back to domain types. Transport
 * failures are logged and returned with a translated message naming the endpoint, and any other
 * exception is logged and wrapped. Dispose releases the HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Grpc.Core;
using Grpc.Net.Client;
using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.Helper;
using MyUpdater.BI.MyEnum;
using MyUpdaterAPI.Interface;
using UpdaterClientInterface.V1;
using Channel = MyUpdater.BI.Classes.Channel;
using Dependance = UpdaterClientInterface.V1.Dependance;
using Empty = UpdaterClientInterface.V1.Empty;

namespace MyUpdaterAPI.RPC.Client
{
	/// <summary>
	/// Sealed and disposable because it owns the HttpClient that the gRPC channel sends through.
	/// </summary>
	public sealed class UpdaterAPIClient : IUpdaterAPIClient, IDisposable
	{
		/// <summary>
		/// Kept only to be formatted into the rs_ErreurAccesAPI message when a call fails with
		/// RpcException.
		/// </summary>
		private readonly         string                   endpointAPI;
		/// <summary>
		/// Created and owned here, handed to the channel through GrpcChannelOptions, and disposed
		/// in Dispose.
		/// </summary>
		private readonly         HttpClient               httpClient;
		private readonly         Update.UpdateClient      grpcClient;

		public UpdaterAPIClient(string endpointAPI)
		{
			this.endpointAPI = endpointAPI;

			this.httpClient    = new HttpClient();
			// Removes HttpClient's default timeout, so no client-side limit applies to a call; a
			// reply that never arrives blocks the calling thread, because every method uses the
			// synchronous stub.
			this.httpClient.Timeout = Timeout.InfiniteTimeSpan;
			// MaxReceiveMessageSize is 1,073,741,824 bytes (1024^3), which raises the limit on
			// reply size so that large lists of products or channels are accepted.
			GrpcChannelOptions grpcChannelOptions = new()
			{
					HttpClient			= this.httpClient,
					MaxReceiveMessageSize = 1073741824
			};
			// The channel is not stored in a field; only the client built on it is kept, and it
			// shares the HttpClient above.
			GrpcChannel channel = GrpcChannel.ForAddress(endpointAPI, grpcChannelOptions);
			this.grpcClient    = new Update.UpdateClient(channel);
		}

		/// <summary>
		/// Single access point to the gRPC client, used by each RPC method.
		/// </summary>
		private Update.UpdateClient GrpcClient()
		{
			return this.grpcClient;
		}

		public RetourAvecErreur<string> Ping()
		{
			try
			{
				// The Empty request carries no data; returning reply.Message relies on a
				// conversion from string to RetourAvecErreur<string> that marks success.
				PingReply reply = this.GrpcClient().Ping(new Empty());
				return reply.Message;
			}
			catch (RpcException rpcException)
			{
				// RpcException is caught before Exception because it derives from it; only this
				// branch adds the endpoint to the user-facing message.
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<string>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<string>(exception);
			}
		}

		public RetourAvecErreur<List<Produit>> LastVersion(EnumEdition edition, IEnumerable<(EnumProduit produit, EnumPlatform platform)> produitsList, string channelCode)
		{
			try
			{
				// Protobuf string setters reject null, so a null channelCode is sent as an empty
				// string; the product tuples are enumerated once by the collection initializer,
				// and an empty sequence sends an empty list.
				LastVersionReply reply = this.GrpcClient().LastVersion(new LastVersionRequest()
				                                                       {
						                                                       Edition		= edition.GetEdition(),
						                                                       ChannelCode	= channelCode ?? String.Empty,
						                                                       Products		= { produitsList.Select(p => new UpdaterClientInterface.V1.ProductPlatform {Product = p.produit.GetProduit(), Platform = p.platform.GetPlatform()}) }
				                                                       });
				// EditionNotFound gets a dedicated message that names the edition, e.g. an unknown
				// edition produces rs_LastVersion_EditionNonTrouved formatted with
				// edition.ToString(); any other code is mapped through GetEnum.
				if (reply.ReplyCase == LastVersionReply.ReplyOneofCase.Retour)
				{
					if (reply.Retour == ReturnCode.EditionNotFound)
						return new RetourAvecErreur<List<Produit>>(string.Format(Traduction.rs_LastVersion_EditionNonTrouved, edition.ToString()));
					else
						return new RetourAvecErreur<List<Produit>>(reply.Retour.GetEnum());
				}
				// Reached when the reply has neither oneof field set (case None); the thrown
				// exception is caught by the general handler below, logged and returned as an
				// error.
				if (reply.ReplyCase != LastVersionReply.ReplyOneofCase.Items)
					throw new ArgumentOutOfRangeException();
				// Each proto product is converted with GetProduit, and the resulting list is
				// returned through the implicit success conversion.
				return reply.Items.Products.Select(p => p.GetProduit()).ToList();
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<List<Produit>>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<List<Produit>>(exception);
			}
		}

		public RetourAvecErreur<List<ProduitInformation>> ProductsInformations(EnumEdition edition, IEnumerable<Produit> produits, string channelCode)
		{
			try
			{
				// Setting Details selects the detail branch of the request's oneof;
				// ProductsInformationsParCode calls the same RPC with DetailsCode instead.
				ProductsInformationsReply reply = this.GrpcClient().ProductsInformations(new ProductsInformationsRequest()
				                                                                         {
						                                                                         Details = new()
						                                                                                   {
								                                                                                   Edition		= edition.GetEdition(),
								                                                                                   ChannelCode	= channelCode ?? String.Empty,
								                                                                                   Products		= { produits.Select(p => p.GetProduit()) }
						                                                                                   }
				                                                                         });
				// Unlike LastVersion, every Retour code here is mapped through GetEnum without a
				// special message, and a None case throws into the general catch.
				return reply.ReplyCase switch
				{
						ProductsInformationsReply.ReplyOneofCase.Retour => new RetourAvecErreur<List<ProduitInformation>>(reply.Retour.GetEnum()),
						ProductsInformationsReply.ReplyOneofCase.Items	=> reply.Items.Items.Select(pI => pI.GetProduitInformation()).ToList(),
						_ => throw new ArgumentOutOfRangeException()
				};
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<List<ProduitInformation>>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<List<ProduitInformation>>(exception);
			}
		}

		public RetourAvecErreur<List<ProduitInformation>> ProductsInformationsParCode(string codeProduit, IEnumerable<(EnumProduit produit, EnumPlatform platform)> produits)
		{
			try
			{
				// The request is keyed by a product code plus product/platform pairs instead of an
				// edition and channel; codeProduit is not null-coalesced, so a null code makes the
				// protobuf setter throw, and that exception is returned through the general catch.
				ProductsInformationsReply reply = this.GrpcClient().ProductsInformations(new ProductsInformationsRequest()
				                                                                         {
						                                                                         DetailsCode = new()
						                                                                                       {
								                                                                                       Code	 = codeProduit,
								                                                                                       Products = { produits.Select(p => new UpdaterClientInterface.V1.ProductPlatform {Product = p.produit.GetProduit(), Platform = p.platform.GetPlatform()}) }
						                                                                                       }
				                                                                         });
				return reply.ReplyCase switch
				{
						ProductsInformationsReply.ReplyOneofCase.Retour => new RetourAvecErreur<List<ProduitInformation>>(reply.Retour.GetEnum()),
						ProductsInformationsReply.ReplyOneofCase.Items	=> reply.Items.Items.Select(pI => pI.GetProduitInformation()).ToList(),
						_ => throw new ArgumentOutOfRangeException()
				};
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<List<ProduitInformation>>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<List<ProduitInformation>>(exception);
			}
		}

		public RetourAvecErreur<string> GetProductURL(EnumEdition edition, string nomComplet)
		{
			try
			{
				// nomComplet goes into CompleteName unchanged; as with codeProduit, a null value
				// throws inside the setter and ends in the general catch.
				GetProductURLReply reply = this.GrpcClient().GetProductURL(new GetProductURLRequest()
				                                                           {
						                                                           Edition			= edition.GetEdition(),
						                                                           CompleteName	= nomComplet
				                                                           });
				return reply.ReplyCase switch
				{
						GetProductURLReply.ReplyOneofCase.Retour => new RetourAvecErreur<string>(reply.Retour.GetEnum()),
						GetProductURLReply.ReplyOneofCase.URL	=> reply.URL,
						_ => throw new ArgumentOutOfRangeException()
				};
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<string>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<string>(exception);
			}
		}

		public RetourAvecErreur<bool> IsChannelExiste(string channelCode)
		{
			try
			{
				// channelCode is assigned directly, so a null value raises ArgumentNullException
				// from the protobuf setter, which the general catch logs and wraps.
				IsChannelExisteReply reply = this.GrpcClient().IsChannelExiste(new IsChannelExisteRequest
				                                                               {
						                                                               ChannelCode = channelCode
				                                                               });
				// A false IsExiste is a successful answer meaning the channel is absent, which is
				// different from a Retour error.
				return reply.ReplyCase switch
				{
						IsChannelExisteReply.ReplyOneofCase.Retour	=> new RetourAvecErreur<bool>(reply.Retour.GetEnum()),
						IsChannelExisteReply.ReplyOneofCase.IsExiste=> reply.IsExiste,
						_ => throw new ArgumentOutOfRangeException()
				};
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<bool>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<bool>(exception);
			}
		}

		public RetourAvecErreur<List<Channel>> AllChannels()
		{
			try
			{
				// Takes no filter and returns every channel the service sends, each converted with
				// GetChannel.
				AllChannelsReply reply = this.GrpcClient().AllChannels(new Empty());
				return reply.ReplyCase switch
				{
						AllChannelsReply.ReplyOneofCase.Retour => new RetourAvecErreur<List<Channel>>(reply.Retour.GetEnum()),
						AllChannelsReply.ReplyOneofCase.Items	=> reply.Items.Items.Select(c => c.GetChannel()).ToList(),
						_ => throw new ArgumentOutOfRangeException()
				};
			}
			catch (RpcException rpcException)
			{
				Journal.EcrireException(rpcException);
				return new RetourAvecErreur<List<Channel>>(rpcException, true, String.Format(Traduction.rs_ErreurAccesAPI, this.endpointAPI));
			}
			catch (Exception exception)
			{
				Journal.EcrireException(exception);
				return new RetourAvecErreur<List<Channel>>(exception);
			}
		}

		public void Dispose()
		{
			// Only the HttpClient is disposed; calling any RPC method afterwards fails, and that
			// failure is returned as an error result.
			this.httpClient.Dispose();
		}
	}
}
