using System.Runtime.CompilerServices;

// The provider tests build models and save SQL through 006's internal members (model metadata,
// updatable models, column modifications); the providers themselves are named in the .csproj.
[assembly: InternalsVisibleTo("RalmeLia.Data.Providers.Tests")]
