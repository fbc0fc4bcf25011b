#!/usr/bin/env bash
# Device stand-in: TLS for the device stand-ins (https on port 443 of the loopback addresses).
#   setup-tls.sh <state dir>
# Creates, when missing, a local CA (<state dir>/tls/ca.pem, ca.key) and a device certificate
# signed by it (<state dir>/tls/device.pem, device.key) whose subject alternative names are the
# addresses 127.0.0.1 - 127.0.0.30 and localhost, so any of those addresses can act as a device.
# Each address is named twice, as IP and as DNS name: Mono's TLS (btls) checks an address typed
# in a URL against the DNS names only.
# Then makes Mono trust the CA: cert-sync into Mono's machine store (/usr/share/.mono/new-certs,
# which HttpWebRequest reads under any account; only when run as root) and into the user store of
# the account that runs it (~/.config/.mono/new-certs). The app's certificate policy rejects
# self-signed certificates, hence the CA. Safe to run again.
set -eu
if [ $# -ne 1 ]; then
	echo "usage: $0 <state dir>" >&2
	exit 2
fi
tls="$1/tls"
mkdir -p "$tls"
umask 077

if [ ! -s "$tls/ca.pem" ] || [ ! -s "$tls/ca.key" ]; then
	openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 \
		-keyout "$tls/ca.key" -out "$tls/ca.pem" \
		-subj "/O=MivaLix stand-ins/CN=MivaLix device stand-in CA" \
		-addext "basicConstraints=critical,CA:TRUE" \
		-addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
	rm -f "$tls/device.pem"
fi

if [ ! -s "$tls/device.pem" ] || [ ! -s "$tls/device.key" ] \
	|| ! openssl verify -CAfile "$tls/ca.pem" "$tls/device.pem" >/dev/null 2>&1 \
	|| ! openssl x509 -in "$tls/device.pem" -noout -text | grep -q "DNS:127.0.0.30"; then
	san="DNS:localhost"
	for i in $(seq 1 30); do
		san="$san,IP:127.0.0.$i,DNS:127.0.0.$i"
	done
	printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\nsubjectAltName=%s\n' "$san" > "$tls/device.ext"
	openssl req -newkey rsa:2048 -nodes -sha256 -keyout "$tls/device.key" -out "$tls/device.csr" \
		-subj "/O=MivaLix stand-ins/CN=MivaLix device stand-in" 2>/dev/null
	openssl x509 -req -sha256 -days 3650 -in "$tls/device.csr" -CA "$tls/ca.pem" -CAkey "$tls/ca.key" \
		-CAcreateserial -extfile "$tls/device.ext" -out "$tls/device.pem" 2>/dev/null
	rm -f "$tls/device.csr" "$tls/device.ext"
fi
chmod 644 "$tls/ca.pem" "$tls/device.pem"

# cert-sync only adds certificates; one already in the store is left as it is.
if [ "$(id -u)" = 0 ]; then
	cert-sync --quiet "$tls/ca.pem"
fi
cert-sync --quiet --user "$tls/ca.pem"
echo "device TLS: CA $tls/ca.pem, certificate $tls/device.pem, key $tls/device.key"
