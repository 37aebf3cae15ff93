/*
 * Maps paged image search responses from the generated v2 API client into the gallery's own
 * SearchResult and LibraryItem models. Register ignores its config argument, because NewConfig
 * records both mappings on Mapster's global settings.
 */
using Mapster;
using System;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles
{
    public class GalleryProfile : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            // Results becomes Images, so each item in the page is adapted by the
            // ImageSearchResult-to-LibraryItem mapping below. The paging counters are copied
            // unchanged.
            TypeAdapterConfig<ImageSearchResultIEnumerableSearchResults, SearchResult>.NewConfig()
    .Map(dest => dest.Images, src => src.Results)
    .Map(dest => dest.TotalAvailableCount, src => src.TotalAvailableCount)
    .Map(dest => dest.TotalPages, src => src.TotalPages)
    .Map(dest => dest.FirstPageIndex, src => src.FirstPageIndex)
    .Map(dest => dest.LastPageIndex, src => src.LastPageIndex)
    .Map(dest => dest.CurrentPageIndex, src => src.CurrentPageIndex)
    .Map(dest => dest.CurrentPageSize, src => src.CurrentPageSize)
    .Map(dest => dest.TotalAvailableCount, src => src.TotalAvailableCount);
            TypeAdapterConfig<ImageSearchResult, LibraryItem>.NewConfig()
    .Map(dest => dest.Id, src => src.Id)
    .Map(dest => dest.ImageSize, src => src.ImageSize)
    .Map(dest => dest.ImageUrl, src => src.ImageUrl)
    .Map(dest => dest.IsFavorite, src => src.IsFavorite)
    .Map(dest => dest.CameraId, src => src.CameraId)
    .Map(dest => dest.Type , src=>src.Type)
    .Map(dest=>dest.IsVideo , src=>src.IsVideo)
    .Map(dest=>dest.IsManual , src=>src.IsManual);
    
    }
    }
}
