using System.Runtime.CompilerServices;

// The database layer and the configuration program fill and read the card type's internal fields.
[assembly: InternalsVisibleTo("SydaNix")]
[assembly: InternalsVisibleTo("SyvoRa")]
