using Microsoft.Rest;
using Newtonsoft.Json;
using System;
namespace WelvoTro.WebAPI.Client.Models
{
    /// <summary>
    /// Profile record exchanged with the login service; each property is serialized under the JSON
    /// name given in its attribute, so renaming a property does not change the wire format but
    /// changing an attribute name does.
    /// </summary>
    public class UserProfileInfo
    {
        /// <summary>
        /// Parameterless constructor lets the JSON deserializer create the object and fill
        /// properties afterwards; every property starts null.
        /// </summary>
        public UserProfileInfo()
        {
            
        }
        /// <summary>
        /// Every argument is optional and defaults to null, so callers can name only the fields
        /// they have and the rest stay unset.
        /// </summary>
        public UserProfileInfo(int? identityProvider = default(int?), string paLoginUserID = default(string), int? keystoneIdUserID = default(int?), System.Guid? keystoneIdUserGuid = default(System.Guid?), string username = default(string), string email = default(string), string prefix = default(string), string firstName = default(string), string lastName = default(string), string suffix = default(string), string address1 = default(string), string address2 = default(string), string city = default(string), string state = default(string), string zip = default(string), string phone = default(string), string fax = default(string), string domain = default(string), string mobilePhone = default(string), System.DateTime? dateOfBirth = default(System.DateTime?), string question1 = default(string), string question2 = default(string), string question3 = default(string), string answer1 = default(string), string answer2 = default(string), string answer3 = default(string), string password = default(string), string confirmPassword = default(string))
        {
          // IdentityProvider holds an IdStore value as an int, for example 0 for PaLogin and 1 for
          // KeystoneID, and is null when not given.
          IdentityProvider = identityProvider;
          // The two stores key users differently: PaLoginUserID here is a string, while the
          // Keystone side carries both an int id and a Guid.
          PaLoginUserID = paLoginUserID;
          KeystoneIdUserID = keystoneIdUserID;
          KeystoneIdUserGuid = keystoneIdUserGuid;
          Username = username;
          Email = email;
          Prefix = prefix;
          FirstName = firstName;
          LastName = lastName;
          Suffix = suffix;
          Address1 = address1;
          Address2 = address2;
          City = city;
          State = state;
          Zip = zip;
          Phone = phone;
          Fax = fax;
          Domain = domain;
          MobilePhone = mobilePhone;
          // DateOfBirth is nullable so an absent date stays null rather than becoming
          // DateTime.MinValue.
          DateOfBirth = dateOfBirth;
          // Questions and answers are paired by number, so Answer1 goes with Question1, and so on
          // through 3.
          Question1 = question1;
          Question2 = question2;
          Question3 = question3;
          Answer1 = answer1;
          Answer2 = answer2;
          Answer3 = answer3;
          // Password and ConfirmPassword are carried as plain strings; nothing in this class
          // compares them.
          Password = password;
          ConfirmPassword = confirmPassword;
        }
        /// <summary>
        /// Gets or sets the IdentityProvider value.
        /// </summary>
        [JsonProperty(PropertyName = "IdentityProvider")]
        public int? IdentityProvider { get; set; }

        /// <summary>
        /// Gets or sets the PaLoginUserID value.
        /// </summary>
        [JsonProperty(PropertyName = "PaLoginUserID")]
        public string PaLoginUserID { get; set; }

        /// <summary>
        /// Gets or sets the KeystoneIdUserID value.
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneIdUserID")]
        public int? KeystoneIdUserID { get; set; }

        /// <summary>
        /// Gets or sets the KeystoneIdUserGuid value.
        /// </summary>
        [JsonProperty(PropertyName = "KeystoneIdUserGuid")]
        public System.Guid? KeystoneIdUserGuid { get; set; }

        /// <summary>
        /// Gets or sets the Username value.
        /// </summary>
        [JsonProperty(PropertyName = "Username")]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the Email value.
        /// </summary>
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the Prefix value.
        /// </summary>
        [JsonProperty(PropertyName = "Prefix")]
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the FirstName value.
        /// </summary>
        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the LastName value.
        /// </summary>
        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the Suffix value.
        /// </summary>
        [JsonProperty(PropertyName = "Suffix")]
        public string Suffix { get; set; }

        /// <summary>
        /// Gets or sets the Address1 value.
        /// </summary>
        [JsonProperty(PropertyName = "Address1")]
        public string Address1 { get; set; }

        /// <summary>
        /// Gets or sets the Address2 value.
        /// </summary>
        [JsonProperty(PropertyName = "Address2")]
        public string Address2 { get; set; }

        /// <summary>
        /// Gets or sets the City value.
        /// </summary>
        [JsonProperty(PropertyName = "City")]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the State value.
        /// </summary>
        [JsonProperty(PropertyName = "State")]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the Zip value.
        /// </summary>
        [JsonProperty(PropertyName = "Zip")]
        public string Zip { get; set; }

        /// <summary>
        /// Gets or sets the Phone value.
        /// </summary>
        [JsonProperty(PropertyName = "Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Gets or sets the Fax value.
        /// </summary>
        [JsonProperty(PropertyName = "Fax")]
        public string Fax { get; set; }

        /// <summary>
        /// Gets or sets the Domain value.
        /// </summary>
        [JsonProperty(PropertyName = "Domain")]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the MobilePhone value.
        /// </summary>
        [JsonProperty(PropertyName = "MobilePhone")]
        public string MobilePhone { get; set; }

        /// <summary>
        /// Gets or sets the DateOfBirth value.
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public System.DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the Question1 value.
        /// </summary>
        [JsonProperty(PropertyName = "Question1")]
        public string Question1 { get; set; }

        /// <summary>
        /// Gets or sets the Question2 value.
        /// </summary>
        [JsonProperty(PropertyName = "Question2")]
        public string Question2 { get; set; }

        /// <summary>
        /// Gets or sets the Question3 value.
        /// </summary>
        [JsonProperty(PropertyName = "Question3")]
        public string Question3 { get; set; }

        /// <summary>
        /// Gets or sets the Answer1 value.
        /// </summary>
        [JsonProperty(PropertyName = "Answer1")]
        public string Answer1 { get; set; }

        /// <summary>
        /// Gets or sets the Answer2 value.
        /// </summary>
        [JsonProperty(PropertyName = "Answer2")]
        public string Answer2 { get; set; }

        /// <summary>
        /// Gets or sets the Answer3 value.
        /// </summary>
        [JsonProperty(PropertyName = "Answer3")]
        public string Answer3 { get; set; }

        /// <summary>
        /// Gets or sets the Password value.
        /// </summary>
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the ConfirmPassword value.
        /// </summary>
        [JsonProperty(PropertyName = "ConfirmPassword")]
        public string ConfirmPassword { get; set; }
    }
}
