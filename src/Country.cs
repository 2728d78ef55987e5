/*
 * The four countries that comrades call from. Each profile and each CountryInfo names one.
 */
public enum Country
{
    North, South, East, West
}
