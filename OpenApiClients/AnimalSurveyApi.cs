// The product's Animal Survey API client (interface, client and DTOs), written as a plain HTTP client.
#nullable disable
namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients.AnimalSurveyApi;

/// <summary>
/// Implemented by AnimalSurveyApiClient and registered as a typed HTTP client, so consumers resolve
/// this interface rather than the class.
/// </summary>
public interface IAnimalSurveyApiClient
{
    Task<GetAnimalSurveyCollectionsResponse> GetAnimalSurveyCollectionsAsync();
    Task<GetUserSurveysResponse> GetUserSurveysAsync();
    Task<AnimalSurveyCollection> UpdateAnimalSurveyCoverPhotoAsync(UpdateAnimalSurveyCoverPhotoRequest request);
}

/// <summary>
/// The "survey" area and each method name without its Async suffix form the request path:
/// GetUserSurveysAsync posts to survey/GetUserSurveys under the configured base address.
/// </summary>
public class AnimalSurveyApiClient(HttpClient httpClient) : ApiClientBase(httpClient, "survey"), IAnimalSurveyApiClient
{
    /// <summary>
    /// Takes no parameters, so the posted body is an empty JSON object.
    /// </summary>
    public Task<GetAnimalSurveyCollectionsResponse> GetAnimalSurveyCollectionsAsync() => Post<GetAnimalSurveyCollectionsResponse>();
    public Task<GetUserSurveysResponse> GetUserSurveysAsync() => Post<GetUserSurveysResponse>();
    /// <summary>
    /// Wrapping in new { request } nests the DTO, so the body is
    /// {"request":{"surveyId":...,"coverPhoto":...}}; the reply is read as a single
    /// AnimalSurveyCollection.
    /// </summary>
    public Task<AnimalSurveyCollection> UpdateAnimalSurveyCoverPhotoAsync(UpdateAnimalSurveyCoverPhotoRequest request) => Post<AnimalSurveyCollection>(new { request });
}

/// <summary>
/// Null when the reply omits the property; no empty list is substituted.
/// </summary>
public class GetAnimalSurveyCollectionsResponse { public ICollection<AnimalSurveyCollection> AnimalSurveyCollections { get; set; } }

public class AnimalSurveyCollection
{
    public int AnimalSurveyCollectionId { get; set; }
    public string SurveyId { get; set; }
    public string SurveyName { get; set; }
    public string CoverPhoto { get; set; }
    public DateTimeOffset SurveyStartDate { get; set; }
    public DateTimeOffset SurveyEndDate { get; set; }
    public DateTimeOffset SurveyCreatedOnDate { get; set; }
    /// <summary>
    /// Nullable, so a missing or null value stays null instead of becoming DateTimeOffset.MinValue.
    /// </summary>
    public DateTimeOffset? ModifiedOn { get; set; }
}

public class GetUserSurveysResponse { public ICollection<Survey> Surveys { get; set; } }

public class Survey
{
    public string SurveyId { get; set; }
    public bool IncludeBuck { get; set; }
    public bool IncludeFawn { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset EndDate { get; set; }
    // Polygon of [longitude, latitude] points.
    public ICollection<ICollection<double>> AreaCoordinates { get; set; }
}

public class UpdateAnimalSurveyCoverPhotoRequest { public string SurveyId { get; set; } public string CoverPhoto { get; set; } }
