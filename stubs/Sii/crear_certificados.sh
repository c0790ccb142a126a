#!/usr/bin/env bash
# Makes, for runs and tests only, what the SII and a certification authority would give a company: a self-signed
# certificate (PKCS#12, with a random password) and folio authorisations (CAF) signed by a made-up "SII" key, all from openssl.
# Writes to CARPETA: certificado.pfx, caf_<tipo>.xml and datos_dte.sql (the rows of stubs/SqlServer/db/dte.sql that load them:
# the certificate bytes, its password encrypted as Util.S_Cifrado.Desencriptar expects, its thumbprint, and the CAF of each type).
# Usage: crear_certificados.sh CARPETA [RUT_EMPRESA] [RAZON_SOCIAL]
set -eu
dir=${1:?carpeta}; rut=${2:-76123456-0}; rs=${3:-ALIMENTOS DEL SUR S.A.}
mkdir -p "$dir"; cd "$dir"
hex2bin() { LC_ALL=C perl -e 'local $/; $_ = <STDIN>; s/\s//g; print pack("H*", $_)'; }

# Certificado de la persona que firma y envía (RUT 12345678-5), válido desde ayer por un año
pw=$(openssl rand -hex 12)
openssl req -x509 -newkey rsa:2048 -nodes -keyout certificado.key -out certificado.pem -days 366 \
  -subj "/CN=Firma de prueba/serialNumber=12345678-5" 2>/dev/null
openssl pkcs12 -export -in certificado.pem -inkey certificado.key -out certificado.pfx -passout "pass:$pw" \
  -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
huella=$(openssl x509 -in certificado.pem -noout -fingerprint -sha1 | sed 's/.*=//; s/://g')
clave=$(printf %s "Produccion.S_Cifrado.2014" | openssl dgst -sha256 -r | cut -d' ' -f1)
iv=$(openssl rand -hex 16)
cifrada=$({ printf %s "$iv" | hex2bin; printf %s "$pw" | openssl enc -aes-256-cbc -K "$clave" -iv "$iv"; } | base64 -w0)
desde=$(date -d yesterday '+%Y-%m-%d 00:00:00'); hasta=$(date -d '+1 year' '+%Y-%m-%d 00:00:00')
{
  echo "DELETE FROM certificado WHERE cod_certificado = 1; DELETE FROM autorizacion WHERE cod_empresa = 1;"
  echo "INSERT INTO certificado VALUES (1, 'Firma de prueba', '12345678-5', X'$(od -An -v -tx1 certificado.pfx | tr -d ' \n')', '$cifrada', '$huella', '$desde', '$hasta', 1);"
} > datos_dte.sql

# Clave del "SII" que firma los CAF, y un CAF (folios 1 a 1000) por tipo de documento electrónico
[ -f sii.key ] || openssl genrsa -traditional -out sii.key 1024 2>/dev/null
n=0
for td in 33 34 52 56 61; do
  n=$((n + 1))
  openssl genrsa -traditional -out caf_$td.key 512 2>/dev/null
  m=$(openssl rsa -in caf_$td.key -noout -modulus | sed 's/Modulus=//' | hex2bin | base64 -w0)
  da="<DA><RE>$rut</RE><RS>$rs</RS><TD>$td</TD><RNG><D>1</D><H>1000</H></RNG><FA>$(date '+%Y-%m-%d')</FA><RSAPK><M>$m</M><E>AQAB</E></RSAPK><IDK>100</IDK></DA>"
  frma=$(printf %s "$da" | openssl dgst -sha1 -sign sii.key | base64 -w0)
  printf '<?xml version="1.0"?>\n<AUTORIZACION>\n<CAF version="1.0">\n%s\n<FRMA algoritmo="SHA1withRSA">%s</FRMA>\n</CAF>\n<RSASK>%s\n</RSASK>\n<RSAPUBK>%s\n</RSAPUBK>\n</AUTORIZACION>\n' \
    "$da" "$frma" "$(cat caf_$td.key)" "$(openssl rsa -in caf_$td.key -pubout 2>/dev/null)" > caf_$td.xml
  echo "INSERT INTO autorizacion VALUES ($n, 1, $td, 1, 1000, '$(date '+%Y-%m-%d') 00:00:00', '$(sed "s/'/''/g" caf_$td.xml)', 1);" >> datos_dte.sql
done
echo "$dir/datos_dte.sql"
