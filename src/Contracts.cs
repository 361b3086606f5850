/*
 * Declares the internal contracts for supplying headers, fetching JWT tokens, transforming
 * strings, resolving URIs, reading the time, mapping claims, carrying event data and processing
 * health reports. Only UrlContext holds data; AuthRequest, TokenCredentials and UserClaims declare
 * no members.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;

internal interface IHeaderProvider
{
    IReadOnlyDictionary<string, string> Headers();
}

internal interface ITokenClient
{
    Task<JwtSecurityToken> GetTokenAsync(AuthRequest request, CancellationToken cancellationToken);
    Task<JwtSecurityToken> GetTokenAsync(TokenCredentials credentials, CancellationToken cancellationToken);
    /// <summary>
    /// Besides the credentials, takes three extra strings named only by position, so callers must
    /// keep them in order.
    /// </summary>
    Task<JwtSecurityToken> GetTokenByCredentials(TokenCredentials credentials, string first, string second, string third, CancellationToken cancellationToken);
}

internal interface IStringMapper
{
    string Transform(string value);
}

internal interface IUriResolver
{
    Uri ResolveUri(UrlContext context);
}

internal interface IClock
{
    DateTimeOffset Now();
}

internal interface IPairProvider
{
    (string, string) GetPair();
}

internal interface IClaimsMapper
{
    UserClaims MapClaims(ClaimsPrincipal principal);
}

internal interface IEventContext
{
    string GetUserId();
    long GetTimestamp();
    IReadOnlyDictionary<string, object> GetProperties();
    /// <summary>
    /// Replaces the map that GetProperties returns, as the setter of the same data.
    /// </summary>
    void SetProperties(IReadOnlyDictionary<string, object> properties);
}

internal interface IHealthReportProcessor
{
    HealthReport Process(HealthReport report);
}

internal class AuthRequest
{
}

internal class TokenCredentials
{
}

internal class UserClaims
{
}

/// <summary>
/// The single input to IUriResolver.ResolveUri, pairing a base URI with a request URI.
/// </summary>
internal class UrlContext
{
    public Uri BaseUri { get; set; }
    public Uri RequestUri { get; set; }
}
